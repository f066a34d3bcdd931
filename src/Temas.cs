public static class Temas
{
    public static string id;
    public static string[] Fundos;
    public static string[] Textos;
}
