using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ws : MonoBehaviour
{
    // Copia o retângulo da tela, grava em persistentDataPath e envia ao servidor
    public IEnumerator UploadArquivo(string nome, int largura, int altura, int x, int y)
    {
        yield return new WaitForEndOfFrame();
        Texture2D tex = new Texture2D(largura, altura, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(x, y, largura, altura), 0, 0);
        tex.Apply();
        byte[] bytes = tex.EncodeToPNG();
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, nome), bytes);
        WWW www = new WWW(BELSADEXWs.urlImagens + nome, bytes);
        yield return www;
        print(www.error == null ? "Imagem enviada: " + nome : "Falha no envio: " + www.error);
    }

    public class BELSADEXWs
    {
        public static string servidor = "http://127.0.0.1:8080/";
        public static string urlCategorias => servidor + "categorias/";
        public static string urlImagens => servidor + "imagens/";

        public class Parametro
        {
            public string valor;
        }

        public class Registros
        {
            public List<Parametro> Parametros = new List<Parametro>();
        }

        // Envia o SQL e seus valores (@p0, @p1...) e entrega o texto da resposta ao retorno
        public static IEnumerator executa(string sql, Action<string> retorno, params object[] valores)
        {
            WWWForm form = new WWWForm();
            form.AddField("sql", sql);
            for (int i = 0; i < valores.Length; i++)
                form.AddField("p" + i, valores[i].ToString());
            WWW www = new WWW(servidor + "executa", form);
            yield return www;
            if (www.error != null)
                print("Falha na conexão: " + www.error + " " + www.text);
            else
                retorno(www.text);
        }

        public static void RetornoVazio(string r) { }

        // Uma linha por registro, colunas separadas por tabulação
        public static List<Registros> ResultadoParaString(string r)
        {
            List<Registros> registros = new List<Registros>();
            foreach (string linha in r.Split('\n'))
            {
                if (linha == string.Empty) continue;
                Registros registro = new Registros();
                foreach (string coluna in linha.Split('\t'))
                    registro.Parametros.Add(new Parametro { valor = coluna });
                registros.Add(registro);
            }
            return registros;
        }
    }

    public class MBRWs : BELSADEXWs { }
}
