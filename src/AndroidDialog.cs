/*
 * Shows a native, cancelable Android alert with the given message, reaching the Java API through
 * Unity's JNI wrappers, so it works only in an Android player.
 */
using UnityEngine;

public class AndroidDialog : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public static void showDialog(string mensagem)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        // The dialog is built and shown inside runOnUiThread because Android views must be created
        // on the activity's UI thread.
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
            AndroidJavaObject builder = new AndroidJavaObject("android/app/AlertDialog$Builder", new object[]
            {
                activity,
            });
            builder.Call<AndroidJavaObject>("setMessage", new object[]
            {
                mensagem,
            });
            builder.Call<AndroidJavaObject>("setCancelable", new object[]
            {
                true,
            });
            AndroidJavaObject dialog = builder.Call<AndroidJavaObject>("create", new object[0]);
            dialog.Call("show", new object[0]);
        }));
    }
}
