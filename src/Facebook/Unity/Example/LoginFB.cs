namespace Facebook.Unity.Example
{
    using System.Collections.Generic;
    using UnityEngine;
    using static UnityEngine.PlayerPrefs;

    internal class LoginFB : MenuBase
    {
        public void clickBTLogin()
        {
            FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email" }, this.HandleLogin);
        }

        private void HandleLogin(ILoginResult result)
        {
            if (FB.IsLoggedIn)
            {
                FB.API("/me?fields=id,first_name,last_name,email", HttpMethod.GET, this.HandleUsuario);
            }
            else
            {
                this.HandleResult(result);
            }
        }

        private void HandleUsuario(IGraphResult result)
        {
            SetString("face_id", result.ResultDictionary["id"].ToString());
            SetString("face_nome", result.ResultDictionary["first_name"].ToString());
            SetString("face_Snome", result.ResultDictionary["last_name"].ToString());
            SetString("face_email", result.ResultDictionary["email"].ToString());
            GetComponent<Abertura>().CadastrarFace();
        }

        protected override void GetGui()
        {
        }
    }
}
