// Stand-in for the NativeGallery plug-in: saves into a folder on this machine instead of the
// phone's gallery.
using System;
using System.IO;
using UnityEngine;

public static class NativeGallery
{
    /// <summary>Where the albums are kept; a setting of this stand-in.</summary>
    public static string galleryFolder = Path.Combine(Directory.GetCurrentDirectory(), "Gallery");

    /// <summary>
    /// Writes the texture's pixels as raw RGB24 bytes to galleryFolder/album/filename.
    /// </summary>
    public static void SaveImageToGallery(Texture2D image, string album, string filename)
    {
        var path = Path.Combine(galleryFolder, album, filename);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, image.GetRawTextureData());
        Console.WriteLine("Saved image: " + path);
    }
}
