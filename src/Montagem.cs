/*
 * Builds the final tribute image. On Start it takes the photo passed through Transferencia, opens
 * the background panel and lists background themes from Temas.Fundos. Picking a theme or a phrase
 * highlights its border, stores the choice and runs trocarImagemSelecionada, which places the
 * photo and phrase on the background. SalvarImagemBD moves the composed panel onto receptor,
 * starts the upload through ws, records the file name in the database and enables sharing.
 * compartilhaTudo then sends the saved file through an Android share chooser.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Montagem : MonoBehaviour
{
	[Header("Paineis")]
	public GameObject pnlImagemFB;
	public GameObject pnlImagemBG;

	[Header("Imagens FB")]
	public GameObject scvImagens;
	public GameObject btnImagemRef;
	public GameObject btnImgTextoRef;

	[Header("Etapa Final Montagem")]
	public GameObject scvTemas;
	public GameObject scvFrases;
	public GameObject pnlImagemFinal;
	public GameObject canvasImagem;
	
	[Header("Compartilhar")]
	public GameObject pnlFinalizar;
	public GameObject pnlBGImagem;
	public GameObject pnlCompartilhar;
	public GameObject btnCompartilhar;
	public GameObject pnlBGCompartilharBranco;
	public GameObject pnlAguarde;

	private string tipoMontagem = "Pais";
	private Texture imagemFrase;
	private Texture imagemSelecionada;
	public List<Texture2D> listaImagens;
	public GameObject receptor;
	private GameObject LoadFinal = null;
	/// <summary>
	/// Holds the name of the last background that downloaded successfully. trocarImagemSelecionada
	/// skips the download when the requested name matches it.
	/// </summary>
	private string ultimaImg;
	// Start is called before the first frame update
	void Start()
	{
		AvancarParaBG();
	}

	public void BtnFecharCena()
	{
		SceneManager.LoadScene("Categoria");
	}

	public void PreencherImagensFB()
	{
		
	}

	public void SelecionouImagem(string IDImagem)
	{
		GameObject imgSelect =  GameObject.Find(IDImagem);
		// Every Image whose name contains imgBorda is made transparent before the chosen one is
		// highlighted, so only one border shows at a time.
		GameObject.FindObjectsOfType<Image>().ToList().FindAll(x => x.name.Contains("imgBorda")).ForEach(x => x.color = new Color(0,0,0,0));

		imgSelect.GetComponentInChildren<Image>().color = new Color(255,255,255,1);
		imagemSelecionada = imgSelect.GetComponent<RawImage>().texture;
	}

	public void AvancarParaBG()
	{
		imagemSelecionada = Transferencia.ImagemSelecionada;
		// Without a photo from Transferencia, the scene stays on its initial panels and no themes
		// are listed.
		if (imagemSelecionada != null)
		{
			scvImagens.SetActive(false);
			pnlImagemFB.SetActive(false);
			pnlImagemBG.SetActive(true);
			canvasImagem.SetActive(true);
			scvTemas.SetActive(true);
			destruirObjetosIndicativos("indicativo");
			preencherTemas(tipoMontagem);
				
		}
	}

	public void VoltarParaFB()
	{
		SceneManager.LoadScene("principal");
		SceneManager.UnloadSceneAsync("MontagemFigura");
	}

	public void VoltarParaInicio()
	{
		SceneManager.UnloadSceneAsync("MontagemFigura");
		SceneManager.LoadSceneAsync("MontagemFigura", LoadSceneMode.Additive);
	}

	private void destruirObjetosIndicativos(string palavraChave)
	{
		// Matching is a substring test on the names of every active GameObject, so any object
		// whose name contains the keyword is destroyed, even outside the lists.
		List<GameObject> listaImagensTema = GameObject.FindObjectsOfType<GameObject>().ToList().FindAll(x => x.name.Contains(palavraChave));
		if (listaImagensTema.Count > 0)
		{
			foreach (GameObject imagens in listaImagensTema)
			{
				Destroy(imagens);
			}
		}
	}
	/// <summary>
	/// Each non-empty entry has the form name|x,y|x,y. For a.png|10,20|30,40 the button gets imagem
	/// a.png, pimagem pa.jpg, posicao (10,20) and posicaoTexto (30,40). Only the first entry's
	/// positions are written to PlayerPrefs xx, yy, xxx and yyy, and trocarImagemSelecionada reads
	/// those keys.
	/// </summary>
	private void preencherTemas(string tipo)
	{
		int start = 1;
		string[] cat = Temas.Fundos;
		GameObject gObj;
		foreach (string c in cat)
		{
			if (c !=string.Empty)
			{
				gObj = Instantiate(btnImagemRef, scvTemas.transform.position, scvTemas.transform.rotation);
				gObj.transform.parent = GameObject.Find("Content").transform;
				gObj.name = c.Split('|')[0];
				gObj.GetComponent<Tema>().id = PlayerPrefs.GetString("idTema");
				gObj.GetComponent<Tema>().imagem = c.Split('|')[0];
				// a.png becomes pa.jpg, and A.PNG becomes pA.jpg. Any occurrence of png elsewhere
				// in the name is replaced too.
				gObj.GetComponent<Tema>().pimagem = "p" + c.Split('|')[0].Replace("png", "jpg").Replace("PNG","jpg");
				string[] posImg = c.Split('|')[1].Split(',');
				string[] posTex = c.Split('|')[2].Split(',');
				// float.Parse throws FormatException on a non-numeric part. An entry missing its
				// second or third '|' field throws IndexOutOfRangeException.
				gObj.GetComponent<Tema>().posicao = new Vector2(float.Parse(posImg[0]), float.Parse(posImg[1]));
				gObj.GetComponent<Tema>().posicaoTexto = new Vector2(float.Parse(posTex[0]), float.Parse(posTex[1]));
				gObj.transform.localScale = new Vector3(1, 1, 1);
				if (start == 1)
				{
					PlayerPrefs.SetFloat("xx", float.Parse(posImg[0]));
					PlayerPrefs.SetFloat("yy", float.Parse(posImg[1]));
					PlayerPrefs.SetFloat("xxx", float.Parse(posTex[0]));
					PlayerPrefs.SetFloat("yyy", float.Parse(posTex[1]));
					start++;
				}
			}
		}
	}
	/// <summary>
	/// Unlike preencherTemas, this turns every entry of Temas.Textos into a button, including empty
	/// entries.
	/// </summary>
	private void preencherFrases(string tipo)
	{
		string[] cat = Temas.Textos;
		GameObject gObj;
		foreach (string c in cat)
		{
			gObj = Instantiate(btnImgTextoRef, scvFrases.transform.position, scvFrases.transform.rotation);
			// GameObject.Find returns only active objects, which is why BtnComponentes hides
			// scvTemas before this runs and the buttons land under the phrases list's Content.
			gObj.transform.parent = GameObject.Find("Content").transform;
			gObj.name = c;
			gObj.GetComponent<TemaTexto>().id = PlayerPrefs.GetString("idTema");
			gObj.GetComponent<TemaTexto>().imagem = c;
			gObj.transform.localScale = new Vector3(1, 1, 1);
		}
	}

	public void BtnComponentes(string tipo)
	{
		if (tipo == "temas")
		{
			scvFrases.SetActive(false);
			scvTemas.SetActive(true);
		}
		else if (tipo == "frases")
		{
			scvFrases.SetActive(true);
			scvTemas.SetActive(false);
			destruirObjetosIndicativos("-claro");//limpar temas BG clara 
			// Phrase buttons are created once; later switches reuse them.
			if (scvFrases.GetComponentsInChildren<TemaTexto>().Length == 0)
				preencherFrases(tipoMontagem);
		}
	}

	public void trocarTema(string nome)
	{

		PlayerPrefs.SetString("nome_imagem", nome);
		// Removes one object tagged Tema, if there is one, before a fresh imagemFinal prefab is
		// parented to pnlImagemFinal.
		Object.DestroyObject(GameObject.FindWithTag("Tema"));
		GameObject imgSelect = GameObject.Find(nome);
		GameObject.FindObjectsOfType<Image>().ToList().FindAll(x => x.name.Contains("imgBorda")).ForEach(x => x.color = new Color(0, 0, 0, 0));

		imgSelect.GetComponentInChildren<Image>().color = new Color(255, 255, 255, 1);
		
		// Resources.Load only finds the prefab if it sits under a Resources/Prefabs folder.
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/imagemFinal"));
		go.transform.SetParent(pnlImagemFinal.transform);
		go.transform.localPosition = new Vector3(0,0,0);
		go.transform.localScale = new Vector3(1,1,1);
		StartCoroutine(trocarImagemSelecionada());
	}

	public void trocarTexto(string nome,Texture img)
	{

		GameObject imgSelect = GameObject.Find(nome);
		GameObject.FindObjectsOfType<Image>().ToList().FindAll(x => x.name.Contains("imgBorda")).ForEach(x => x.color = new Color(0, 0, 0, 0));

		// Here the highlight goes to the child Image whose name contains imgBorda, not to the
		// first Image child as in trocarTema.
		imgSelect.GetComponentsInChildren<Image>().ToList().Find(x => x.name.Contains("imgBorda")).color = new Color(255, 255, 255, 1);
		print(imgSelect.GetComponentInChildren<Image>().name);
		imagemFrase = img;
		StartCoroutine(trocarImagemSelecionada());
	}

	/// <summary>
	/// The background URL is urlCategorias + idTema + /Fundo/ + nome_imagem, so id 3 and b.png give
	/// 3/Fundo/b.png. A failed download leaves ultimaImg unchanged so the next call retries, and
	/// loadFinal stays visible. The photo and phrase are placed in either case.
	/// </summary>
	private IEnumerator trocarImagemSelecionada()
	{
		string id = PlayerPrefs.GetString("idTema");
		string imagem = PlayerPrefs.GetString("nome_imagem");

		if (ultimaImg != imagem)
		{
			WWW www = new WWW(ws.MBRWs.urlCategorias + id + "/Fundo/" + imagem);
			yield return www;
			if (www.error == null)
			{
				ultimaImg = imagem;
				GameObject.Find("imagemFundoFinal").GetComponent<RawImage>().texture = www.texture;
				LoadFinal = GameObject.Find("loadFinal");
				if (LoadFinal != null)
				{
					LoadFinal.SetActive(false);
					LoadFinal = null;
				}
			}
		}
		// If imagemFinal, imagemTexto or imagemFundoFinal is not active, GameObject.Find returns
		// null and the following member access throws.
		GameObject.Find("imagemFinal").GetComponent<RawImage>().texture = imagemSelecionada;
		GameObject.Find("imagemFinal").transform.localPosition = new Vector3(PlayerPrefs.GetFloat("xx"), PlayerPrefs.GetFloat("yy"), 0);
        // With no phrase chosen, the current texture is kept but is still moved to the stored text
        // position.
        if (imagemFrase!=null)
        {
			GameObject.Find("imagemTexto").GetComponent<RawImage>().texture = imagemFrase;
			GameObject.Find("imagemTexto").GetComponent<RawImage>().SetNativeSize();
        }
		GameObject.Find("imagemTexto").transform.localPosition = new Vector3(PlayerPrefs.GetFloat("xxx"), PlayerPrefs.GetFloat("yyy"),0);
	}

	public void FecharImagem()
	{

		scvFrases.SetActive(false);
		scvTemas.SetActive(false);
		SalvarImagem("tudo");
	}

	public void SalvarImagem(string tipo)
	{
		StartCoroutine(SalvarImagemBD(tipo));
	}

	/// <summary>
	/// Switches to landscape, reparents and scales the composed panel onto receptor, and waits 2 s.
	/// It then starts the upload with the panel's rect size and world position. After 3 more
	/// seconds it enables the share button. The file name is the stored user id plus DateTime
	/// ticks, so user 42 gives 42_&lt;ticks&gt;.png.
	/// </summary>
	public IEnumerator SalvarImagemBD(string tipo)
	{
		pnlCompartilhar.SetActive(true);
		pnlFinalizar.SetActive(false);
		pnlImagemBG.SetActive(true);
		pnlBGCompartilharBranco.SetActive(true);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		string nomeImg = PlayerPrefs.GetString("id") + "_" + System.DateTime.Now.Ticks + ".png";
		
		pnlImagemFinal.transform.parent = receptor.transform;
		pnlImagemFinal.transform.localPosition = new Vector3(0, 0, 0);
		pnlImagemFinal.transform.localScale = new Vector3(1.7f, 1.6f, 1.6f);
		// compartilhaTudo builds its file path from this imagem key, so the key must be set before
		// sharing.
		PlayerPrefs.SetString("imagem", nomeImg);
		yield return new WaitForSeconds(2.0f);
		StartCoroutine(GameObject.Find("controle").GetComponent<ws>().UploadArquivo(nomeImg, (int)pnlImagemFinal.GetComponent<RectTransform>().rect.width, (int)pnlImagemFinal.GetComponent<RectTransform>().rect.height, (int)pnlImagemFinal.transform.position.x, (int)pnlImagemFinal.transform.position.y));
		yield return new WaitForEndOfFrame();
		int idUsuario;
		// The database row is written only when the stored id parses as an integer; the upload has
		// already started either way.
		if (int.TryParse(PlayerPrefs.GetString("id"), out idUsuario))
		{
			// Single quotes in the name are doubled so the name stays inside the SQL string
			// literal.
			StartCoroutine(ws.MBRWs.executa("insert into imgcompartilhada (idUsuario, caminhoImg) values (" + idUsuario + ",'" + nomeImg.Replace("'", "''") + "' )", ws.MBRWs.RetornoVazio));
		}
		yield return new WaitForSeconds(3);
		LiberarTelaCompartilhamento();
	}

	public void LiberarTelaCompartilhamento()
	{
		pnlCompartilhar.SetActive(true);
		btnCompartilhar.SetActive(true);
	}
	public void compartilhaFace()
	{
		print(11111111111111111);
		compartilhaTudo();
	}

	public void compartilhaTudo()
	{
		// Runs only on Android, through JNI calls to Intent, File, Uri and the current Unity
		// activity.
		string trgt = System.IO.Path.Combine(Application.persistentDataPath, PlayerPrefs.GetString("imagem"));
			   // 1	
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		// 2
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "image/*");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Homenagem Family Game");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Homenagem Family Game");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Homenagem Family Game");
		// 3
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", trgt);
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
		// 4
		bool fileExist = fileObject.Call<bool>("exists");
		
		Debug.Log("File exist : " + fileExist);

		// If the file is missing, the chooser still opens with only the subject, title and text
		// extras.
		if (fileExist)
		{
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		}

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Compartilhar Via");
		currentActivity.Call("startActivity", chooser);
	}

	public void VoltarParaCompartilhamento()
	{
		print(22222222222222222);
		// Resets the panel position, the orientation and the share overlays before loading
		// principal.
		pnlImagemFinal.transform.localPosition = new Vector3(0, -9.5f, 0);
		pnlFinalizar.SetActive(false);
		pnlImagemBG.SetActive(false);
		Screen.orientation = ScreenOrientation.Portrait;
		pnlBGImagem.SetActive(false);
		btnCompartilhar.SetActive(false);
		pnlCompartilhar.SetActive(false);
		pnlBGCompartilharBranco.SetActive(false);
		SceneManager.LoadScene("principal");
	}
}
