/*
 * Drives the app's opening screen. It animates the logo into place, switches between the options,
 * login and sign-up panels, and handles e-mail/password and Facebook sign-up and login against the
 * remote login table. Queries run as coroutines through executa, and their replies come back to
 * ChecaEmail2 or ChecaUsuario2. Those report a yes/no result through the shared emailChecado
 * delegate, so each entry point (Cadastrar, CadastrarFace, Logar) must set that delegate before
 * starting its query. A successful login writes the user's id, e-mail and password to PlayerPrefs
 * and, after a two-second notice, loads the principal scene.
 */
using UnityEngine.UI;
using UnityEngine;
using static ws.BELSADEXWs;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System.Collections;
using static UnityEngine.PlayerPrefs;
using System;
using System.Collections.Generic;
using ImageAndVideoPicker;
using Facebook.Unity.Example;

/// <summary>
/// Animação dos itens na tela inicial do app
/// </summary>
public class Abertura : MonoBehaviour
{
    //Animação
    public float animacaoLogo;
    /// <summary>
    /// Amount added to or subtracted from both scale axes on each animation step; it is applied
    /// without clamping, so the final scale can pass the target.
    /// </summary>
    public float escalaLogo;
    /// <summary>
    /// Target local y and scale for the logo on the opening screen; AnimaLogoAbertura moves toward
    /// them from either direction.
    /// </summary>
    public float posicaoLogoAbertura;
    public float escalaLogoAbertura;
    /// <summary>
    /// Target local y and scale used by AnimaLogoForms before it shows the login or sign-up panel.
    /// </summary>
    public float posicaoLogoForms;
    public float escalaLogoForms;
    /// <summary>
    /// Seconds waited between animation steps, so a run of n steps lasts about n times this value.
    /// </summary>
    public float tempoLogo = 0.5f;
    /// <summary>
    /// Delay in seconds before the opening animation (type 0) begins.
    /// </summary>
    public float startLogo = 3;
    //Paineis
    public GameObject Logotipo;
    public GameObject Opcoes;
    public GameObject pnlLogin;
    public GameObject pnlCadastro;
    public GameObject pnlLoading;
    //Inputs
    public InputField txtEmailCad;
    public InputField txtSenhaCad;
    public InputField txtEmailLogin;
    public InputField txtSenhaLogin;
    public GameObject pnlAviso;
    public Text txtAviso;
    public Text LOG;
    /// <summary>
    /// Callback that ChecaEmail2 and ChecaUsuario2 invoke with their result; it is reassigned
    /// before queries, and set to an empty delegate where the answer must be ignored.
    /// </summary>
    EmailChecado emailChecado;
    /// <summary>
    /// Credentials of the latest ChecaUsuario call, kept so ChecaUsuario2 can match them against
    /// the returned rows.
    /// </summary>
    string email2;
    string senha2;

    // Iniciar componentes
    public void Start()
    {
        // Ligar painel principal
        ChamaPainel(99);
        // Mostrar logotipo
        Logotipo.SetActive(true);
        // Animar Logotipo            
        AnimaLogo(1);
    }

    // Update
    private void Update() { }

    // Iniciar cena
    public void ChamaCena(string Cena)
    {
        SceneManager.LoadScene(Cena);
    }

    // Animar logo
    public void AnimaLogo(int anima)
    {
        // Centro
        if (anima == 1)
        {
            // Codes 1 and 3 run the opening animation: 1 waits startLogo, then moves up and
            // shrinks; 3 moves down and grows with no wait. Codes 2 and 4 run the forms animation
            // and then show the login (1) or sign-up (2) panel. Any other value starts nothing.
            StartCoroutine(AnimaLogoAbertura(0));
        }
        // Telas
        if (anima == 2)
        {
            StartCoroutine(AnimaLogoForms(1));
        }
        // Tipo Centro > Origem
        if (anima == 3)
        {
            StartCoroutine(AnimaLogoAbertura(1));
        }
        // Tipo Telas > Origem
        if (anima == 4)
        {
            StartCoroutine(AnimaLogoForms(2));
        }
    }

    /// <summary>
    /// Sign-up first checks whether the typed e-mail exists; Cadastrar2 receives the answer through
    /// emailChecado.
    /// </summary>
    public void Cadastrar()
    {
        string email = txtEmailCad.text;

        emailChecado = new EmailChecado(Cadastrar2);
        ChecaEmail(email);
    }

    public void Cadastrar2(bool sim)
    {
        // The catch covers exceptions raised before the coroutines are started; the query replies
        // are handled later in the callbacks, outside this block.
        try
        {
            string email = txtEmailCad.text;
            string senha = txtSenhaCad.text;

            if (sim)
            {
                StartCoroutine(AbrirPnlAviso("Email já cadastrado!", false));
            }
            else
            {
                // Cleared before the insert so the ChecaUsuario call in the callback only saves
                // the new user's details; otherwise ChecaUsuario2 would call Cadastrar2 again with
                // true and show the already-registered message.
                emailChecado = delegate { };
                // Once the insert finishes, the callback looks the user up to save their id and
                // shows the welcome notice, which then loads the principal scene.
                StartCoroutine(executa("insert into login (Nome,Usuario,email,senha) values ('Padrao','padrao','" + Aspas(email) + "','" + Aspas(senha) + "')", delegate
                {
                    ChecaUsuario(email, senha);
                    StartCoroutine(AbrirPnlAviso("Cadastrado realizado com sucesso! Bem vindo (a)!", true));
                }));
            }
        }
        catch
        {
            StartCoroutine(AbrirPnlAviso("Falha na conexão!", false));
        }
    }

    /// <summary>
    /// Facebook sign-up reads the profile values kept in PlayerPrefs under the face_ keys and first
    /// checks whether that e-mail is registered.
    /// </summary>
    public void CadastrarFace()
    {
        string email = GetString("face_email");

        emailChecado = new EmailChecado(CadastrarFace2);
        ChecaEmail(email);
    }

    public void CadastrarFace2(bool sim)
    {
        emailChecado = delegate { };
        // face_cada holds the Facebook id saved after a successful Facebook insert; when it
        // matches the current face_id the user is logged in directly.
        if (GetString("face_cada") == GetString("face_id"))
        {
            ChecaUsuario(GetString("face_email"), GetString("face_id"));
            StartCoroutine(AbrirPnlAviso("Bem vindo (a)!", true));
        }
        else
        {

            string nome = GetString("face_nome") + " " + GetString("face_Snome");
            try
            {
                string email = GetString("face_email");
                // The Facebook id serves as the password for these accounts, so the same pair is
                // used for the insert and for the lookup.
                string senha = GetString("face_id");
                if (sim)
                {
                    // E-mail already registered: log in with the Facebook id as password, without
                    // inserting.
                    ChecaUsuario(GetString("face_email"), GetString("face_id"));
                    StartCoroutine(AbrirPnlAviso("Bem vindo (a)!", true));
                }
                else
                {
                    StartCoroutine(executa("insert into login (Nome,Usuario,email,senha) values ('" + Aspas(nome) + "','" + Aspas(GetString("face_nome")) + "','" + Aspas(email) + "','" + Aspas(senha) + "')", delegate
                    {
                        ChecaUsuario(email, senha);
                        StartCoroutine(AbrirPnlAviso("Cadastrado realizado com sucesso! Bem vindo (a)!", true));
                        // Saved after the insert so the next Facebook sign-up for this id takes
                        // the direct-login branch.
                        SetString("face_cada", GetString("face_id"));
                    }));

                }
            }
            catch
            {
                StartCoroutine(AbrirPnlAviso("Falha na conexão!", false));
            }

        }
    }

    // Escapar aspas simples para uso em texto SQL
    string Aspas(string valor)
    {
        // Doubles each single quote, e.g. O'Neil becomes O''Neil; null is returned unchanged.
        return valor == null ? valor : valor.Replace("'", "''");
    }

    public void Logar()
    {
        string email = txtEmailLogin.text;
        string senha = txtSenhaLogin.text;

        // Logar2 receives ChecaUsuario2's result: true when any returned row matches both e-mail
        // and password.
        emailChecado = new EmailChecado(Logar2);
        ChecaUsuario(email, senha);
    }

    public void Logar2(bool sim)
    {
        try
        {
            if (sim)
            {
                StartCoroutine(AbrirPnlAviso("Bem vindo (a)!", true));
            }
            else
            {
                StartCoroutine(AbrirPnlAviso("Email ou senha incorreta!", false));
            }
        }
        catch
        {
            StartCoroutine(AbrirPnlAviso("Falha na conexão!", false));
        }
    }

    /// <summary>
    /// E-mail of the latest ChecaEmail call, compared against each row by ChecaEmail2.
    /// </summary>
    string email1 = string.Empty;
    public void ChecaEmail(string email)
    {
        email1 = email;
        // The e-mail goes in as parameter @p0 and the raw reply is passed to ChecaEmail2.
        StartCoroutine(executa("select * from login where email = @p0", ChecaEmail2, email));
    }

    public delegate void EmailChecado(bool sim);
    public void ChecaEmail2(string r)
    {
        bool email = false;

        foreach (Registros a in ResultadoParaString(r))
        {
            // Column 3 of each row is compared with the e-mail and the first match ends the
            // search; an empty result leaves the answer false.
            if (a.Parametros[3].valor == email1)
            {
                email = true;
                break;
            }
        }
        emailChecado(email);
    }

    public void ChecaUsuario(string email, string senha)
    {
        email2 = email;
        senha2 = senha;
        StartCoroutine(executa("select * from login where email = @p0 and senha = @p1", ChecaUsuario2, email, senha));
    }


    public void ChecaUsuario2(string r)
    {
        bool login = false;

        foreach (Registros a in ResultadoParaString(r))
        {
            // Each matching row stores its column 0 as the user id, and the loop does not stop, so
            // with several matches the last one's id remains.
            if (a.Parametros[3].valor == email2 && a.Parametros[4].valor == senha2)
            {
                gravarInfoUsuario(a.Parametros[0].valor, email2, senha2);
                login = true;

            }
        }
        // This is Logar2 during login and the empty delegate after a sign-up.
        emailChecado(login);
    }

    /// <summary>
    /// Shows the message for two seconds, then hides the notice and, when irParaMenu is true, loads
    /// the principal scene.
    /// </summary>
    public IEnumerator AbrirPnlAviso(string mensagem, bool irParaMenu)
    {
        pnlAviso.SetActive(true);
        txtAviso.text = mensagem;
        yield return new WaitForSeconds(2);
        pnlAviso.SetActive(false);
        if (irParaMenu)
        {
            ChamaCena("principal");
        }
    }

    /// <summary>
    /// ChamaPainel(1) reads the saved e-mail and password back to prefill the login form.
    /// </summary>
    void gravarInfoUsuario(string id, string email, string senha)
    {
        SetString("id", id);
        SetString("email", email);
        SetString("senha", senha);
    }

    // Animação abertura
    public IEnumerator AnimaLogoAbertura(int tipo)
    {
        // Painel principal    
        ChamaPainel(99);
        // Only the opening run (type 0) waits startLogo seconds first.
        if (tipo == 0)
            // Tempo espera animação
            yield return new WaitForSeconds(startLogo);

        bool fim = false;
        // The starting x is kept so that each step changes only y.
        float _X = Logotipo.transform.localPosition.x;

        while (!fim)
        {
            if (tipo == 0)
            {
                // Move para cima
                if (Logotipo.transform.localPosition.y != posicaoLogoAbertura)
                {
                    // Math.Min clamps the step so y lands exactly on the target, which the
                    // equality test below needs to end the loop; e.g. from 0 toward 250 with
                    // animacaoLogo 100: 100, 200, 250.
                    Logotipo.transform.localPosition = new Vector2(_X, Math.Min(Logotipo.transform.localPosition.y + animacaoLogo, posicaoLogoAbertura));
                }
                // Diminui x3
                if (Logotipo.transform.localScale.x > escalaLogoAbertura)
                {
                    // Scale steps are not clamped: from 1 toward 0.4 with escalaLogo 0.25 they go
                    // 0.75, 0.5, 0.25 and stop at 0.25.
                    Logotipo.transform.localScale = new Vector2(Logotipo.transform.localScale.x - escalaLogo, Logotipo.transform.localScale.y - escalaLogo);
                }
                // Fim
                if (Logotipo.transform.localPosition.y == posicaoLogoAbertura)
                {
                    // The loop ends only once both position and scale have reached their targets,
                    // so animacaoLogo and escalaLogo must be positive for it to finish.
                    if (Logotipo.transform.localScale.x <= escalaLogoAbertura)
                    {
                        fim = true;
                    }
                }
            }

            if (tipo == 1)
            {
                // Move para baixo
                if (Logotipo.transform.localPosition.y != posicaoLogoAbertura)
                {
                    // Math.Max is the downward counterpart, stopping y exactly at the target from
                    // above.
                    Logotipo.transform.localPosition = new Vector2(_X, Math.Max(Logotipo.transform.localPosition.y - animacaoLogo, posicaoLogoAbertura));
                }
                // Aumenta x3
                if (Logotipo.transform.localScale.x < escalaLogoAbertura)
                {
                    Logotipo.transform.localScale = new Vector2(Logotipo.transform.localScale.x + escalaLogo, Logotipo.transform.localScale.y + escalaLogo);
                }
                // Fim
                if (Logotipo.transform.localPosition.y == posicaoLogoAbertura)
                {
                    if (Logotipo.transform.localScale.x >= escalaLogoAbertura)
                    {
                        fim = true;
                    }
                }
            }
            // Delay a cada fim de animação movimento Logo
            yield return new WaitForSeconds(tempoLogo);
        }
        // Abrir painel login ou principal             
        if (GetString("id") != null && GetString("id") != string.Empty)
        {
            // The options panel is shown whether or not a user id is saved.
            ChamaPainel(0);
        }
        else
        {
            ChamaPainel(0);
        }
    }

    // Animar mover para cima forms
    public IEnumerator AnimaLogoForms(int painel)
    {
        // Painel principal    
        ChamaPainel(99);
        // Uses the same stepping as the opening animation's upward branch, with the forms targets.
        bool fim = false;
        float _X = Logotipo.transform.localPosition.x;

        while (!fim)
        {
            // Move para cima
            if (Logotipo.transform.localPosition.y != posicaoLogoForms)
            {
                Logotipo.transform.localPosition = new Vector2(_X, Math.Min(Logotipo.transform.localPosition.y + animacaoLogo, posicaoLogoForms));
            }
            // Diminui x3
            if (Logotipo.transform.localScale.x > escalaLogoForms)
            {
                Logotipo.transform.localScale = new Vector2(Logotipo.transform.localScale.x - escalaLogo, Logotipo.transform.localScale.y - escalaLogo);
            }
            // Fim
            if (Logotipo.transform.localPosition.y == posicaoLogoForms)
            {
                if (Logotipo.transform.localScale.x <= escalaLogoForms)
                {
                    fim = true;
                }
            }
            // Delay a cada fim de animação movimento Logo
            yield return new WaitForSeconds(tempoLogo);
        }

        // 1 shows the login panel and 2 the sign-up panel.
        ChamaPainel(painel);
    }

    // Ligar e desligar painel
    void ChamaPainel(int opcao)
    {
        // Desligar todos
        Opcoes.SetActive(false);
        // Options, login and sign-up are hidden first so that at most one stays visible;
        // pnlLoading is not part of this reset, and a code matching no case, such as 99, leaves
        // all three hidden.
        pnlLogin.SetActive(false);
        pnlCadastro.SetActive(false);

        // Ligar painel
        switch (opcao)
        {
            case 0:
                Opcoes.SetActive(true);
                break;
            case 1:
                pnlLogin.SetActive(true);
                // Prefills the form with the credentials saved by the last successful login.
                txtEmailLogin.text = GetString("email");
                txtSenhaLogin.text = GetString("senha");
                break;
            case 2:
                pnlCadastro.SetActive(true);
                break;
            case 3:
                pnlLoading.SetActive(true);
                break;
        }
    }


}
