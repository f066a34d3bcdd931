/*
 * Tests the main scene after login. It covers listing only the user's images and downloading the
 * missing one, deleting, and passing an image to the comp scene. It also covers starting a montage
 * or cancelling it, Facebook logout, the Pay menu and the Android dialog. ComImagens seeds each
 * user with two rows named id_1.png and id_2.png.
 */
using System.IO;
using Facebook.Unity;
using UnityEngine;
using Xunit;
using static App;

public class PrincipalTestes
{
    // Um usuário com duas imagens salvas: a primeira já no aparelho, a segunda só no servidor
    static (string email, string a, string b) ComImagens()
    {
        string email = NovoEmail(), id = Usuario(email);
        string a = id + "_1.png", b = id + "_2.png";
        Sql($"insert into imgcompartilhada (idUsuario, caminhoImg) values ({id}, '{a}'), ({id}, '{b}')");
        // The first file is copied into the app folder and the second only into the server's image
        // folder.
        File.Copy(Foto, Path.Combine(Dados, a));
        File.Copy(Foto, Path.Combine(Imagens, b));
        return (email, a, b);
    }

    [Fact]
    public void ListaAsImagensDoUsuarioEBaixaAQueFalta()
    {
        var u = ComImagens();
        // A second seeded user checks that the list shows only the logged-in user's images.
        var outro = ComImagens();
        string[] telas = Telas(Rodar(Entrar(u.email) + $"espera 1\ntela\nbotao {u.b} downloadImagem BtD\ntela"));
        // The local image shows a 30x40 texture with BtD and Face, while the server-only one has
        // an empty Textura and only BtD.
        Assert.Contains($"  {u.a}\n    Textura imagem 30x40\n    BtD\n    Face\n  {u.b}\n    Textura\n    BtD\n", telas[^2]);
        Assert.DoesNotContain(outro.a, telas[^2]);
        Assert.Contains($"  {u.b}\n    Textura imagem 30x40\n    Face\n", telas[^1]);
        Assert.True(File.Exists(Path.Combine(Dados, u.b)));
        // With the server file removed, the download gets a 404 and no local file may appear.
        File.Delete(Path.Combine(Imagens, outro.b));
        Rodar(Entrar(outro.email) + $"espera 1\nbotao {outro.b} downloadImagem BtD\n");
        Assert.False(File.Exists(Path.Combine(Dados, outro.b)));
    }

    [Fact]
    public void DeletarConfirmadoApagaALinhaEListaDeNovo()
    {
        var u = ComImagens();
        string[] telas = Telas(Rodar(Entrar(u.email) + $"espera 1\nbotao {u.a} Deletar\ntela\nbotao controle ConfirmarDeletar\nespera 1\ntela"));
        Assert.Contains("pnlDeletarImg", telas[^2]);
        Assert.DoesNotContain("pnlDeletarImg", telas[^1]);
        Assert.DoesNotContain(u.a, telas[^1]);
        Assert.Contains(u.b, telas[^1]);
        // An empty answer means no row is left.
        Assert.Equal("", Sql($"select * from imgcompartilhada where caminhoImg = '{u.a}'"));
    }

    [Fact]
    public void CompartilhaPassaAImagemParaACenaComp()
    {
        var u = ComImagens();
        Assert.EndsWith("== cena comp\n", Rodar(Entrar(u.email) + $"espera 1\nbotao {u.a} Compartilha"));
        // Foto is 30x40, so the image passed on has height 40, and compa holds its file name.
        Assert.Equal(40, Transferencia.ImagemSelecionada.height);
        Assert.Equal(u.a, PlayerPrefs.GetString("compa"));
    }

    [Fact]
    public void NovaMontagemLevaAFotoParaCategoriaECancelarFica()
    {
        string email = NovoEmail();
        Usuario(email);
        // An empty line in place of a path stands for a cancelled picker, so no Categoria scene
        // may follow.
        Assert.DoesNotContain("== cena Categoria", Rodar(Entrar(email) + "botao controle NovaMontagem\n\nespera 1\n"));
        string saida = Rodar(Entrar(email) + $"botao controle NovaMontagem\n{Foto}\n");
        Assert.EndsWith("== cena Categoria\n", saida);
        Assert.Equal(30, Transferencia.ImagemSelecionada.width);
    }

    [Fact]
    public void LogoutSaiDoFacebookELimpaOUsuario()
    {
        // Logging in with the record "9;Rui;Lima;email" reaches principal. After logout the scene
        // returns to abertura with FB logged out and the id preference empty.
        string saida = Rodar($"espera 6\nbotao controle clickBTLogin\n9;Rui;Lima;{NovoEmail()}\nespera 3\nbotao controle clickBTLogout\n");
        Assert.Contains("== cena principal\n", saida);
        Assert.EndsWith("== cena abertura\n", saida);
        Assert.False(FB.IsLoggedIn);
        Assert.Equal("", PlayerPrefs.GetString("id"));
    }

    [Fact]
    public void PayRespondeSemPagamento()
    {
        string saida = Rodar(Cadastro(NovoEmail()) + "menu Product: = moedas\nmenu Call Pay\n");
        Assert.Contains("Error Response: Pagamento não realizado: moedas", saida);
    }

    [Fact]
    public void DialogoDoAndroidMostraAMensagem()
    {
        // The text after showDialog is the message expected in setMessage.
        string saida = Rodar(Cadastro(NovoEmail()) + "botao controle showDialog Olá mundo\n");
        Assert.Contains(".setMessage(Olá mundo)\n", saida);
        Assert.Contains(".create().show()\n", saida);
    }
}
