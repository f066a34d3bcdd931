using ImageAndVideoPicker;
using UnityEngine;
using UnityEngine.SceneManagement;
using static ws.BELSADEXWs;

public class Principal_Menu : MonoBehaviour
{
    public GameObject pnlDeletarImg;
    public GameObject itemImagem;
    public GameObject listaImagens;
    public int idImgDeletar;

    // Start is called before the first frame update
    void Start()
    {
        ListarImagens();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnEnable()
    {
        PickerEventListener.onImageLoad += ImagemEscolhida;
    }

    private void OnDisable()
    {
        PickerEventListener.onImageLoad -= ImagemEscolhida;
    }

    // Listar as imagens salvas pelo usuário
    void ListarImagens()
    {
        foreach (Transform item in listaImagens.transform)
        {
            Destroy(item.gameObject);
        }
        StartCoroutine(executa("select id, caminhoImg from imgcompartilhada where idUsuario = @p0", ListarImagens2, PlayerPrefs.GetString("id")));
    }

    void ListarImagens2(string r)
    {
        foreach (Registros a in ResultadoParaString(r))
        {
            GameObject item = Instantiate(itemImagem);
            item.transform.SetParent(listaImagens.transform);
            item.name = a.Parametros[1].valor;
            item.GetComponent<DeletarImg>().id = a.Parametros[0].valor;
        }
    }

    public void ConfirmarDeletar()
    {
        StartCoroutine(executa("delete from imgcompartilhada where id = @p0", RetornoVazio, idImgDeletar));
        pnlDeletarImg.SetActive(false);
        ListarImagens();
    }

    // Escolher foto na galeria para nova montagem
    public void NovaMontagem()
    {
        AndroidPicker.BrowseImage();
    }

    void ImagemEscolhida(string caminho, Texture2D imagem)
    {
        Transferencia.ImagemSelecionada = imagem;
        SceneManager.LoadScene("Categoria");
    }
}
