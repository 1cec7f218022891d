/*
 * Holds one album entry: a file path, its texture and a pet number, which is 1 unless the
 * constructor is given another.
 */
using UnityEngine;


public class AlbumItem {
    public string filePath { get; private set; }
    /// <summary>
    /// Only this class and subclasses can replace the texture; the path and pet number are fixed at
    /// construction.
    /// </summary>
    public Texture2D texture { get; protected set; }
    public int petNumber { get; private set; }

    public AlbumItem() { }

    public AlbumItem(string fpath, Texture2D txture, int pNumber = 1) {
        filePath = fpath;
        texture = txture;
        petNumber = pNumber;
    }

    public override string ToString() {
        return string.Format("[AlbumItem: filePath={0}, texture={1}, petNumber={2}]", filePath, texture, petNumber);
    }

}
