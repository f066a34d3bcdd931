// Substituto do plug-in de galeria de fotos (um aparelho): pergunta ao testador o caminho de uma foto.
using System;
using System.IO;
using UnityEngine;

namespace ImageAndVideoPicker
{
    public static class PickerEventListener
    {
        public static Action<string, Texture2D> onImageLoad;
    }

    public static class AndroidPicker
    {
        public static void BrowseImage()
        {
            Console.WriteLine("Galeria: caminho da foto (vazio cancela)");
            string caminho = Console.ReadLine();
            if (string.IsNullOrWhiteSpace(caminho)) return;
            var foto = new Texture2D(2, 2);
            foto.LoadImage(File.ReadAllBytes(caminho.Trim()));
            PickerEventListener.onImageLoad?.Invoke(caminho.Trim(), foto);
        }
    }
}
