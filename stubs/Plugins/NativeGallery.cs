// Stand-in of the gallery plugin (the phone's gallery can't be had here): the picked image is the
// file that the setting GALLERY_IMAGE names; with none set the callback gets null, as on a cancel.
using System;
using System.IO;
using UnityEngine;

public static class NativeGallery
{
    public enum Permission { Denied, Granted }

    public delegate void MediaPickCallback(string path);

    public static Permission GetImageFromGallery(MediaPickCallback callback, string title = "", string mime = "image/*", int maxSize = -1)
    {
        callback(Environment.GetEnvironmentVariable("GALLERY_IMAGE"));
        return Permission.Granted;
    }

    /// <summary>A texture of the file's bytes, or null for no file.</summary>
    public static Texture2D LoadImageAtPath(string imagePath, int maxSize = -1, bool markTextureNonReadable = true, bool generateMipmaps = true)
    {
        if (!File.Exists(imagePath)) return null;
        var texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(imagePath));
        return texture;
    }
}
