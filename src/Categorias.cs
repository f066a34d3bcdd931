/*
 * Downloads a text list of categories from the server and fills a UI list with one item for each
 * line that contains a '|'. Start runs baixaCategoria. On success, baixaCategoria stores the split
 * lines in ListaCategorias, starts Carrega and destroys the object named Aguarde. Carrega waits
 * for a second request and then calls CarregaLista, which reads the stored lines. Volta returns to
 * the principal scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Categorias : MonoBehaviour
{
    string[] ListaCategorias;
    public GameObject ItemCategoria;
    public GameObject ListaCategoria;
    public GameObject vp;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(baixaCategoria());
    }

	public void Volta()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("principal");
	}
    IEnumerator baixaCategoria()
    {
        WWW www = new WWW(ws.MBRWs.urlCategorias+"categorias.txt");
        yield return www;
        // If the request fails, nothing else runs: no items are created and Aguarde stays on
        // screen.
        if (www.error == null)
        {
            ListaCategorias = www.text.Split('\n');
			print(www.text);
            StartCoroutine(Carrega());
            Destroy(GameObject.Find("Aguarde"));
        }
    }

    IEnumerator Carrega()
    {

		WWW www = new WWW(ws.MBRWs.urlCategorias+"0.png?id="+ Time.deltaTime);
        yield return www;
        CarregaLista();
    }

    void CarregaLista()
    {
        for (int i = 0; i <= ListaCategorias.Length - 1; i++)
        {
            // A line such as 3|Family gives the item the name 3, id 3 and label Family. Text after
            // a second '|' is ignored.
            if (ListaCategorias[i].Split('|').Length>1)
            {
                GameObject objItemCategoria = Instantiate(ItemCategoria, Vector3.zero, Quaternion.identity);
                objItemCategoria.transform.SetParent(ListaCategoria.transform);
                objItemCategoria.name = ListaCategorias[i].Split('|')[0];
                objItemCategoria.GetComponent<Categoria>().id = ListaCategorias[i].Split('|')[0];
                objItemCategoria.GetComponent<Categoria>().Texto.text = ListaCategorias[i].Split('|')[1];
                objItemCategoria.transform.localScale = new Vector3(1, 1, 1);
            }
        }
        vp.SetActive(false);
        vp.SetActive(true);
    }
}
