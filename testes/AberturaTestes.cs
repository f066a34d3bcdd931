/*
 * Runs the opening scene from scripts passed to Rodar and checks the printed screen dumps and
 * scene changes. The flows covered are the logo animation, registration, login and Facebook. Each
 * test uses a fresh address from NovoEmail, so rows left in the shared database by earlier tests
 * cannot clash, and a duplicate is produced only by the test's own second run.
 */
using System;
using Xunit;
using static App;

public class AberturaTestes
{
    [Fact]
    public void AnimacaoDoLogoTerminaNasOpcoesEAbreOsFormularios()
    {
        // Telas splits the output at "-- tela", so index 0 is the text before the first dump.
        // Index 1 is the dump after the 6-second wait, index 2 follows AnimaLogo 4 and index 3
        // follows AnimaLogo 3.
        string[] telas = Telas(Rodar("espera 6\ntela\nbotao controle AnimaLogo 4\nespera 2\ntela\nbotao controle AnimaLogo 3\nespera 2\ntela"));
        Assert.Contains("Logotipo pos(0, 300, 0)\nOpcoes\nLOG", telas[1]);
        Assert.Contains("Logotipo pos(0, 500, 0)\npnlCadastro\n", telas[2]);
        Assert.Contains("Logotipo pos(0, 300, 0)\nOpcoes\nLOG", telas[3]);
    }

    [Fact]
    public void CadastroGravaUmaLinhaEEntraERecusaEmailRepetido()
    {
        string email = NovoEmail();
        string saida = Rodar(Cadastro(email));
        Assert.Contains("txtAviso \"Cadastrado realizado com sucesso! Bem vindo (a)!\"", saida);
        Assert.EndsWith("== cena principal\n", saida);
        saida = Rodar(Cadastro(email));
        Assert.Contains("txtAviso \"Email já cadastrado!\"", saida);
        Assert.DoesNotContain("== cena principal", saida);
        // Executar ends every row with a newline, so "1\n" shows that the refused second
        // registration added no row.
        Assert.Equal("1\n", Sql($"select count(*) from login where email = '{email}'"));
        // The trigger aborts any insert whose email starts with "falha", so the third run hits a
        // failing insert. The server answers it with status 500 and the SQLite message. "if not
        // exists" keeps the statement harmless if it runs again on the same database.
        Sql("create trigger if not exists falha before insert on login when new.email like 'falha%' begin select raise(abort, 'falha'); end");
        saida = Rodar(Cadastro("falha" + email));
        Assert.DoesNotContain("Cadastrado realizado", saida);
        Assert.DoesNotContain("== cena principal", saida);
    }

    [Fact]
    public void LoginComSenhaCertaEntraEComErradaRecusa()
    {
        string email = NovoEmail();
        Usuario(email);
        string saida = Rodar(Entrar(email, "errada"));
        Assert.Contains("txtAviso \"Email ou senha incorreta!\"", saida);
        Assert.DoesNotContain("== cena principal", saida);
        saida = Rodar(Entrar(email));
        Assert.Contains("txtAviso \"Bem vindo (a)!\"", saida);
        Assert.EndsWith("== cena principal\n", saida);
    }

    [Fact]
    public void FacebookCadastraNaPrimeiraVezSoEntraNaSegundaECancelarFica()
    {
        string email = NovoEmail(), id = Guid.NewGuid().ToString("N");
        // The line after clickBTLogin is read as the Facebook record "id;first name;last
        // name;email".
        string login = $"espera 6\nbotao controle clickBTLogin\n{id};Ana;Souza;{email}\nespera 1\ntela\nespera 2\n";
        string saida = Rodar(login);
        Assert.Contains("txtAviso \"Cadastrado realizado com sucesso! Bem vindo (a)!\"", saida);
        Assert.EndsWith("== cena principal\n", saida);
        Assert.EndsWith("== cena principal\n", Rodar(login));
        // From "id;Ana;Souza;email", Nome becomes "Ana Souza", Usuario becomes "Ana" and senha
        // holds the id.
        Assert.Equal($"Ana Souza\tAna\t{email}\t{id}\n", Sql($"select Nome, Usuario, email, senha from login where email = '{email}'"));
        // An empty line in place of the record stands for a cancelled login, and the scene must
        // not change.
        Assert.DoesNotContain("== cena principal", Rodar("espera 6\nbotao controle clickBTLogin\n\nespera 3\n"));
    }
}
