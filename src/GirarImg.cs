/*
 * Rotates ImageTransform by 90 degrees per tap, cycling through 0, 90, 180 and 270. InicioGira
 * starts a counter that ticks every 0.1 s. BtnGirarImg stops the counter and rotates only if it is
 * at most 5, so a hold of roughly half a second or longer is ignored.
 */
using System.Collections;
using UnityEngine;

public class GirarImg : MonoBehaviour
{
    private int rotacaoAtual;
    public Transform ImageTransform;

    private int contador;
    private bool rodandoContador = false;

    public void InicioGira()
    {
        rodandoContador = true;
        StartCoroutine(FuncConta());
    }

    IEnumerator FuncConta()
    {
        contador = 0;
        while (rodandoContador)
        {
            yield return new WaitForSeconds(0.1f);
            contador += 1;
        }
    }

    public void BtnGirarImg()
    {
        rodandoContador = false;
        if (contador > 5)
        {
            return;
        }

        rotacaoAtual += 90;
        // After 270 the angle wraps to 0, so rotacaoAtual stays within 0..270.
        if (rotacaoAtual > 270)
        {
            rotacaoAtual = 0;
        }
 
        print(rotacaoAtual);
        ImageTransform.localRotation = Quaternion.Euler(0, 0, rotacaoAtual);
    }

}
