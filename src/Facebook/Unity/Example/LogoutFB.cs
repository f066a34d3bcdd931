/*
 * Logs out: it ends the Facebook session if one is active, clears the saved user id and e-mail,
 * and returns to the abertura scene.
 */
using Facebook.MiniJSON;

namespace Facebook.Unity.Example
{
    using UnityEngine;
    using static UnityEngine.PlayerPrefs;

    internal class LogoutFB : MenuBase
    {
        public void clickBTLogout()
        {
            if (FB.IsLoggedIn)
            {
                FB.LogOut();
                print("logado-------> " + FB.IsLoggedIn);
            }
            SetString("id", string.Empty);
            SetString("email", string.Empty);
            UnityEngine.SceneManagement.SceneManager.LoadScene("abertura");
        }

        /// <summary>
        /// Draws no controls of its own.
        /// </summary>
        protected override void GetGui()
        {
        }
    }
}
