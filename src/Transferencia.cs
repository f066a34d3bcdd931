using UnityEngine;

public static class Transferencia
{
    public static Texture2D ImagemSelecionada;
}
