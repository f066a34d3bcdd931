/*
 * Drives a menu for Facebook Canvas payments: the product typed in the field is paid for through
 * FB.Canvas.Pay with action purchaseitem and quantity 1, and HandleResult receives the response.
 */
namespace Facebook.Unity.Example
{
    using UnityEngine;

    internal class Pay : MenuBase
    {
        private string payProduct = string.Empty;

        protected override void GetGui()
        {

            LabelAndTextField("Product: ", ref this.payProduct);
            if (Button("Call Pay"))
            {
                CallFBPay();

                
            }

            GUILayout.Space(10);
        }

        private void CallFBPay()
        {
            FB.Canvas.Pay(this.payProduct, "purchaseitem", 1, null, null, null, null, null, this.HandleResult);
            
        }
    }
}
