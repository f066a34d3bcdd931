// Substituto do SDK do Facebook (login e pagamento): entra na conta que o testador digita; Canvas.Pay responde sempre sem pagamento.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T resultado) where T : IResult;
    public enum HttpMethod { GET }
    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IPayResult : IResult { }

    class Resultado : ILoginResult, IGraphResult, IPayResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string RawResult => string.Join(", ", ResultDictionary.Select(p => p.Key + ": " + p.Value));
    }

    public static class FB
    {
        static Dictionary<string, object> conta;
        public static bool IsLoggedIn => conta != null;
        public static void LogOut() => conta = null;
        public static void LogInWithReadPermissions(IEnumerable<string> permissoes, FacebookDelegate<ILoginResult> retorno)
        {
            Console.WriteLine("Facebook (" + string.Join(", ", permissoes) + "): id;nome;sobrenome;email (vazio cancela)");
            string[] c = (Console.ReadLine() ?? "").Split(';');
            conta = c.Length < 4 ? null : new[] { "id", "first_name", "last_name", "email" }.Zip(c).ToDictionary(p => p.First, p => (object)p.Second.Trim());
            retorno(new Resultado { Cancelled = conta == null });
        }
        public static void API(string consulta, HttpMethod metodo, FacebookDelegate<IGraphResult> retorno)
        {
            string[] campos = consulta.Split("fields=").Last().Split(',');
            retorno(new Resultado { ResultDictionary = conta.Where(p => campos.Contains(p.Key)).ToDictionary(p => p.Key, p => p.Value) });
        }
        public static class Canvas
        {
            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null,
                string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate<IPayResult> callback = null)
                => callback?.Invoke(new Resultado { Error = "Pagamento não realizado: " + product });
        }
    }
}

namespace Facebook.Unity.Example
{
    // Os menus do exemplo do SDK: OnGUI desenha o menu; campos e botões recebem o que o hospedeiro digita
    public abstract class MenuBase : MonoBehaviour
    {
        public static readonly Dictionary<string, string> Digitado = new Dictionary<string, string>();
        protected abstract void GetGui();
        void OnGUI() => GetGui();
        protected void LabelAndTextField(string rotulo, ref string texto)
        {
            if (Digitado.Remove(rotulo.Trim(), out string valor)) texto = valor;
        }
        protected bool Button(string rotulo) => Digitado.Remove(rotulo, out _);
        protected void HandleResult(IResult resultado) =>
            Debug.Log(resultado.Error != null ? "Error Response: " + resultado.Error : resultado.Cancelled ? "Cancelled Response" : "Success Response: " + resultado.RawResult);
    }
}

namespace Facebook.MiniJSON
{
    internal class Vazio { }
}
