/*
 * Handles the share screen buttons. Closing deletes the selected image file unless Save was
 * pressed since the last close, and each close clears that choice.
 */
using UnityEngine;

public class ShareController : MonoBehaviour
{
    bool _allowSave;

    public void CloseSharePressed()
    {
        ShareManager.ToggleShare(false);
        if (!_allowSave)
            FileUtils.DeleteFile(ShareManager.selectedImageFilePath);
        _allowSave = false;
    }

    public void ShareButtonPressed()
    {
        ShareManager.Show();
    }

    public void SaveButtonPressed()
    {
        AlbumManager.AddToAlbum(ShareManager.selectedImageFilePath);
        _allowSave = true;
    }


}
