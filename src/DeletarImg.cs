/*
 * Shows one downloadable image whose file name is this GameObject's name, and caches it as a PNG
 * under persistentDataPath. Start hides Load and Face, then veja loads any cached copy.
 * downloadImagem runs baixa, which fetches urlImagens plus the name and writes the PNG to the same
 * path. Compartilha reads that file, hands it to Transferencia and opens the comp scene. Deletar
 * asks the Principal_Menu on controle to confirm the deletion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DeletarImg : MonoBehaviour
{
	public GameObject pnlDeletarImg;
	public RawImage Textura;
	public GameObject Load;
	public GameObject BtD;
	public GameObject Face;

	public string id;

	void Start()
    {
		Load.SetActive(false);
		Face.SetActive(false);
		veja();
    }
	public void Deletar()
	{
		GameObject.Find("controle").GetComponent<Principal_Menu>().pnlDeletarImg.SetActive(true);
		// id must hold an integer string, otherwise Convert.ToInt32 throws a FormatException.
		GameObject.Find("controle").GetComponent<Principal_Menu>().idImgDeletar = System.Convert.ToInt32(id);
    }

	void veja()
	{
		string filename = System.IO.Path.Combine(Application.persistentDataPath, name);
		if (System.IO.File.Exists(filename))
		{
			byte[] b = System.IO.File.ReadAllBytes(filename);
			// The 1024x768 size is only a starting value; LoadImage resizes the texture to the
			// decoded image.
			Texture2D tex = new Texture2D(1024, 768, TextureFormat.ARGB32, false);
			tex.LoadImage(b);
			Textura.texture = tex;
			Face.SetActive(true);
		}
	}
	public void downloadImagem(GameObject eu)
	{
		eu.SetActive(false);
		Load.SetActive(true);
			StartCoroutine(baixa());
	}
	IEnumerator baixa()
	{
		WWW www = new WWW(ws.MBRWs.urlImagens + gameObject.name);
		print(ws.MBRWs.urlImagens + gameObject.name);
		yield return www;
		Load.SetActive(false);
		if (www.error == null)
		{
			Textura.texture = www.texture;
			Face.SetActive(true);

			string filename = System.IO.Path.Combine(Application.persistentDataPath, gameObject.name);
			Texture2D tex = (Texture2D)Textura.texture;
			var bytes = tex.EncodeToPNG();
			System.IO.File.WriteAllBytes(filename, bytes);
		}
	}

	public void Compartilha()
	{
		string filename = System.IO.Path.Combine(Application.persistentDataPath, name);
		byte[] b = System.IO.File.ReadAllBytes(filename);
		Texture2D tex = new Texture2D(1024, 768, TextureFormat.ARGB32, false);
		tex.LoadImage(b);
		Transferencia.ImagemSelecionada = tex;
		PlayerPrefs.SetString("compa", gameObject.name);
		UnityEngine.SceneManagement.SceneManager.LoadScene("comp");
	}
}
