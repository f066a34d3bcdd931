// Substituto dos módulos do motor Unity que os scripts usam: interface, cenas, arrasto, eventos e a ponte Java do Android.
using System;
using System.IO;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { public string text = ""; }
    public class InputField : MonoBehaviour { public string text = ""; }
    public class Image : MonoBehaviour { public Color color = new Color(1, 1, 1, 1); }
    public class RawImage : MonoBehaviour
    {
        public Texture texture;
        public void SetNativeSize() => ((RectTransform)transform).rect = new Rect(0, 0, texture.width, texture.height);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    // A troca vale no fim do quadro; o hospedeiro monta os objetos de cada cena
    public static class SceneManager
    {
        public static Action<string> construir;
        internal static string pendente;
        public static void LoadScene(string nome) => pendente = nome;
        public static void LoadSceneAsync(string nome, LoadSceneMode modo) => pendente = nome;
        public static void UnloadSceneAsync(string nome) { }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { public Vector2 delta; }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData dados); }
    public interface IDragHandler { void OnDrag(PointerEventData dados); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData dados); }
}

namespace UnityEngine.Events
{
    // Os ouvintes vêm do editor, que não existe aqui
    public class UnityEvent { public void Invoke() { } }
}

namespace UnityEngine.Networking
{
    internal class Vazio { }
}

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    // A ponte Java de um aparelho: imprime cada chamada com seus argumentos
    public class AndroidJavaObject
    {
        readonly string nome, arquivo;
        public AndroidJavaObject(string classe, params object[] argumentos)
        {
            nome = argumentos.Length > 0 ? classe + "(" + string.Join(", ", argumentos) + ")" : classe;
            if (classe == "java.io.File" && argumentos.Length > 0) arquivo = (string)argumentos[0];
            if (!(this is AndroidJavaClass)) Debug.Log("Android: new " + nome);
        }
        public override string ToString() => nome;
        public void Call(string metodo, params object[] argumentos)
        {
            Registrar(metodo, argumentos);
            if (metodo == "runOnUiThread") ((AndroidJavaRunnable)argumentos[0])();
        }
        public T Call<T>(string metodo, params object[] argumentos) => Responder<T>(Registrar(metodo, argumentos));
        public T CallStatic<T>(string metodo, params object[] argumentos) => Responder<T>(Registrar(metodo, argumentos));
        public T GetStatic<T>(string campo) => Responder<T>(nome + "." + campo);
        string Registrar(string metodo, object[] argumentos)
        {
            string chamada = nome + "." + metodo + "(" + string.Join(", ", argumentos) + ")";
            Debug.Log("Android: " + chamada);
            return chamada;
        }
        T Responder<T>(string valor)
        {
            if (typeof(T) == typeof(bool)) return (T)(object)File.Exists(arquivo);
            if (typeof(T) == typeof(string)) return (T)(object)valor;
            return (T)(object)new AndroidJavaClass(valor);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string classe) : base(classe) { }
    }
}
