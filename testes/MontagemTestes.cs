/*
 * Covers the path from NovaMontagem through the category choice into MontagemFigura. It checks the
 * category list, the backgrounds and phrases loaded for the chosen category, and placing the photo
 * and text at each theme's positions. It also checks dragging and rotating, saving and uploading,
 * and sharing. Most tests start from Montagem and read the last dumps with telas[^1] and
 * telas[^2]. The photo prints as 30x40, the size PrincipalTestes reads from Foto.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static App;

public class MontagemTestes
{
    [Fact]
    public void CategoriasListaComFotoEscondeASemFotoEVolta()
    {
        string saida = Rodar(Cadastro(NovoEmail()) + $"botao controle NovaMontagem\n{Foto}\nespera 1\ntela\nbotao controle Volta\n");
        string[] telas = Telas(saida);
        // Categories 1 and 2 must be listed while Amigos stays out; Volta then returns to the main
        // scene.
        Assert.Contains("    1\n      Texto \"Pais\"\n      Imagem imagem 32x32\n    2\n      Texto \"Mães\"\n", telas[^1]);
        Assert.DoesNotContain("Amigos", telas[^1]);
        Assert.EndsWith("== cena principal\n", saida);
    }

    [Fact]
    public void CategoriaEscolhidaCarregaFundosEFrases()
    {
        Assert.EndsWith("== cena MontagemFigura\n", Rodar(Montagem()));
        // Each entry holds a file, a photo position and a text position. For example,
        // "campo.png|-20,30|10,-80" yields imagemFinal pos(-20, 30, 0) and imagemTexto pos(10,
        // -80, 0), as asserted below. The list ends with an empty entry.
        Assert.Equal(new[] { "praia.png|0,40|0,-60", "campo.png|-20,30|10,-80", "" }, Temas.Fundos);
        Assert.Equal(new[] { "pai.png", "heroi.png" }, Temas.Textos);
        // Montagem clicks button 1, so idTema holds "1".
        Assert.Equal("1", PlayerPrefs.GetString("idTema"));
    }

    [Fact]
    public void TemaPoeFundoEFotoNasPosicoesDoTema()
    {
        string[] telas = Telas(Rodar(Montagem() + "botao campo.png Clicou\ntela\nbotao praia.png Clicou\ntela"));
        // The clicked theme shows border color 1.
        Assert.Contains("campo.png imagem 16x12\n      imgBorda cor 1\n", telas[^2]);
        Assert.Contains("imagemFundoFinal imagem 64x48\n      imagemFinal pos(-20, 30, 0) imagem 30x40\n      imagemTexto pos(10, -80, 0)\n", telas[^2]);
        Assert.Contains("imagemFinal pos(0, 40, 0) imagem 30x40\n      imagemTexto pos(0, -60, 0)\n", telas[^1]);
    }

    [Fact]
    public void FrasePoeOTextoNaImagemEVoltaAosTemas()
    {
        string[] telas = Telas(Rodar(Montagem() + "botao praia.png Clicou\nbotao controle BtnComponentes frases\nespera 0.2\nbotao heroi.png Clicou\ntela\nbotao controle BtnComponentes temas\ntela"));
        Assert.Contains("heroi.png imagem 36x12\n      imgBorda cor 1\n", telas[^2]);
        // The text image takes heroi.png at 36x12 and keeps praia's text position (0, -60).
        Assert.Contains("imagemTexto pos(0, -60, 0) imagem 36x12\n", telas[^2]);
        Assert.Contains("scvTemas", telas[^1]);
        Assert.DoesNotContain("scvFrases", telas[^1]);
    }

    [Fact]
    public void SelecionarImagemMarcaEAUsaNaMontagem()
    {
        string[] telas = Telas(Rodar(Montagem() + "botao controle SelecionouImagem campo.png\ntela\nbotao praia.png Clicou\ntela"));
        // Selecting campo.png sets its border to 1 and the previous one to 0. The praia theme then
        // shows the 16x12 campo image at (0, 40) in place of the photo.
        Assert.Contains("imgBorda cor 0\n    campo.png imagem 16x12\n      imgBorda cor 1\n", telas[^2]);
        Assert.Contains("imagemFinal pos(0, 40, 0) imagem 16x12\n", telas[^1]);
    }

    [Fact]
    public void ArrastarMoveEToqueCurtoGira()
    {
        // A short tap is a press followed at once by BtnGirarImg.
        string toque = "botao imagemFinal InicioGira\nbotao imagemFinal BtnGirarImg\n";
        string[] telas = Telas(Rodar(Montagem() + "botao praia.png Clicou\narrasta imagemFinal 5 7\narrasta imagemTexto 5 7\n" + toque
            + "tela\nbotao imagemFinal InicioGira\nespera 1\nbotao imagemFinal BtnGirarImg\ntela\n" + toque + toque + toque + "tela"));
        // Dragging imagemFinal by 5,7 moves it from (0, 40) to (5, 47), and one tap rotates it to
        // 90. The text is expected at (0, -53): y moves by 7 while x stays 0.
        Assert.Contains("imagemFinal pos(5, 47, 0) rot 90 imagem 30x40\n      imagemTexto pos(0, -53, 0)\n", telas[^3]);
        // A press held for one second before release leaves the rotation at 90.
        Assert.Contains("imagemFinal pos(5, 47, 0) rot 90 ", telas[^2]);
        // Three more taps make four in all, 4 × 90 = 360, and the dump then prints no rot.
        Assert.Contains("imagemFinal pos(5, 47, 0) imagem", telas[^1]);
    }

    [Fact]
    public void FecharImagemSalvaEnviaGravaALinhaEAbreOCompartilhar()
    {
        string email = NovoEmail();
        string saida = Rodar(Montagem(email) + "botao praia.png Clicou\nbotao controle FecharImagem\nespera 6\ntela");
        // The saved name starts with the user's id and "_". The file must load as a 400x300 image,
        // exist in the server's image folder and have exactly one imgcompartilhada row.
        string nome = PlayerPrefs.GetString("imagem"), id = Sql($"select id from login where email = '{email}'").Trim();
        Assert.StartsWith(id + "_", nome);
        var imagem = new Texture2D(2, 2);
        Assert.True(imagem.LoadImage(File.ReadAllBytes(Path.Combine(Dados, nome))));
        Assert.Equal((400, 300), (imagem.width, imagem.height));
        Assert.True(File.Exists(Path.Combine(Imagens, nome)));
        Assert.Equal("1\n", Sql($"select count(*) from imgcompartilhada where idUsuario = {id} and caminhoImg = '{nome}'"));
        Assert.Contains("(LandscapeLeft)", saida);
        Assert.Contains("\nbtnCompartilhar\n", saida);
    }

    [Fact]
    public void CompartilharMandaOArquivoEVoltaAoPrincipal()
    {
        string saida = Rodar(Montagem() + "botao praia.png Clicou\nbotao controle FecharImagem\nespera 6\nbotao controle compartilhaFace\nbotao controle VoltarParaCompartilhamento\n");
        // compartilhaFace prints the Android share intent for the file under Dados, and
        // VoltarParaCompartilhamento ends on the main scene in portrait.
        Assert.Contains("EXTRA_STREAM, android.net.Uri.fromFile(java.io.File(" + Dados, saida);
        Assert.Contains(".startActivity(", saida);
        Assert.EndsWith("== cena principal\n", saida);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
    }

    [Fact]
    public void BotoesDeVoltarLevamAsSuasCenas()
    {
        string saida = Rodar(Montagem() + "botao controle VoltarParaInicio\nbotao controle BtnFecharCena\nespera 1\nbotao 2 Clicou\nespera 1\nbotao controle VoltarParaFB\n");
        // Only the "== cena " lines are kept, with their 8-character prefix cut. Montagem ends on
        // Categoria and then MontagemFigura. VoltarParaInicio reloads MontagemFigura,
        // BtnFecharCena goes to Categoria, button 2 goes back to MontagemFigura and VoltarParaFB
        // goes to principal.
        Assert.EndsWith("Categoria MontagemFigura MontagemFigura Categoria MontagemFigura principal", string.Join(" ", saida.Split('\n').Where(l => l.StartsWith("== cena ")).Select(l => l[8..])));
    }
}
