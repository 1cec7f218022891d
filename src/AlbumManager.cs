/*
 * Keeps an in-memory album of PNG screenshots from Application.persistentDataPath. The static
 * constructor loads the album once, and it then changes as items are added, selected and deleted.
 * Changes to the list or the selection are announced through the static UnityAction events so UI
 * listeners can follow, and deletions also remove the file through FileUtils. Selecting an item
 * hands its path to ShareManager, and DeleteSelectedItem acts on that stored selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public static class AlbumManager
{
    const string PREF_ALBUM = "AlbumFiles";

    public static List<AlbumItem> albumItems;

    /// <summary>
    /// Runs on first use of AlbumManager. Any file whose full path contains ".png" is loaded. Its
    /// pet number comes from the first part of its name split on "I" when the split gives at least
    /// two parts, and is 1 otherwise.
    /// </summary>
    static AlbumManager()
    {
        albumItems = new List<AlbumItem>();
        System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(Application.persistentDataPath + "/");
        System.IO.FileInfo[] info = dir.GetFiles("*.*");
        for (int count = 0; count < info.Length; count++)
        {
            string path = System.IO.Path.Combine(Application.persistentDataPath, info[count].ToString());
            if (path.Contains(".png"))
            {
                Texture2D tex = FileUtils.LoadPNG(path);
                string name = System.IO.Path.GetFileNameWithoutExtension(path);
                string[] separatedNames = DatabaseUtils.GetStringArrayBy(name, "I");
                int petNumber = 1;
                if (separatedNames.Length >= 2)
                    petNumber = DatabaseUtils.GetInt(separatedNames[0]);
                albumItems.Add(new AlbumItem(path, tex, petNumber));
            }
        }
    }

    public static event UnityAction<AlbumItem> itemSeletedEvent;
    public static event UnityAction<AlbumItem> itemAddedEvent;
    public static event UnityAction<AlbumItem> itemDeletedEvent;

    public static int albumItemCount
    {
        get { return albumItems.Count; }
    }

    public static event UnityAction<bool> toggledEvent;

    public static void ToggleAlbum(bool isShown = true)
    {
        if (toggledEvent != null)
        {
            toggledEvent(isShown);
        }
    }

    public static Texture2D GetAlbumItemImageByIndex(int i)
    {
        // Returns null for an empty album or for an index at or past the end.
        if (albumItemCount <= 0 || i >= albumItemCount)
            return null;
        
        return albumItems[i].texture;
    }

    public static void AddToAlbum(string filePath)
    {
        // New items take the current PetData.petNumber, not a number parsed from the file name as
        // happens at load time.
        AlbumItem item = new AlbumItem(filePath, FileUtils.LoadPNG(filePath), PetData.petNumber);
        albumItems.Add(item);
        if (itemAddedEvent != null)
            itemAddedEvent(item);
    }

    static AlbumItem _selectedItem = null;

    public static void SetSelectedItem(AlbumItem aItem)
    {
        if (itemSeletedEvent != null)
        {
            itemSeletedEvent(aItem);
        }

        _selectedItem = aItem;
        // ShareController later saves or deletes the file at the path given to ShareManager here.
        ShareManager.selectedImageFilePath = aItem.filePath;
    }

    /// <summary>
    /// Quick feature to automatically take screenshot when your pet reach these 
    /// mutations: 1 => 9 ; 10 => 39 ; 39 +
    /// </summary>
    public static void MutationScreenshotCheck()
    {
        // Please be aware that this method is called after the mutation is applied
        // so the pet mutation count will reflect an already incremented count
        int pMutationCount = MutationManager.appliedMutationCount;

        // Example: after the 12th mutation, 12 % 3 is 0, so a screenshot is taken. At 45 the last
        // branch fires because 45 % 5 is 0. From 85 on, no screenshot is taken.
        if (pMutationCount >= 85)
            return;
        else if (pMutationCount >= 0 && pMutationCount < 10)
            ShareManager.QuickScreenshot(false, 0.0f);
        else if (pMutationCount >= 10 && pMutationCount < 39 && pMutationCount % 3 == 0)
            ShareManager.QuickScreenshot(false, 0.0f);
        else if (pMutationCount > 39 && pMutationCount % 5 == 0)
            ShareManager.QuickScreenshot(false, 0.0f);
    }

    public static void DeleteDeathAlbumItems()
    {
        // Walks backwards so that removing an item does not shift the indexes still to be visited.
        // Only items whose path contains "death" are removed: first the file, then the list entry,
        // then the event.
        for (int i = albumItems.Count - 1; i >= 0; --i)
        {
            AlbumItem item = albumItems[i];
            if (!item.filePath.Contains("death"))
                continue;

            FileUtils.DeleteFile(item.filePath);
            albumItems.Remove(item);

            if (itemDeletedEvent != null)
                itemDeletedEvent(item);
        }
    }

    public static void DeleteEntireAlbum()
    {
        // Same backward walk, but every item is removed and no itemDeletedEvent is raised.
        for (int i = albumItems.Count - 1; i >= 0; --i)
        {
            AlbumItem item = albumItems[i];
            FileUtils.DeleteFile(item.filePath);
            albumItems.Remove(item);
        }
    }

    public static void DeleteSelectedItem()
    {
        if (_selectedItem == null)
            return;

        FileUtils.DeleteFile(_selectedItem.filePath);
        DeleteItem(_selectedItem);

        if (itemDeletedEvent != null)
            itemDeletedEvent(_selectedItem);

        // Raises toggledEvent with true, the default argument.
        ToggleAlbum();
    }

    public static void DeleteItem(AlbumItem item)
    {
        albumItems.Remove(item);
    }

    static List<AlbumItem> GetAlbumByPetNumber(int petNumber = 1)
    {
        List<AlbumItem> albumByPetNumber = new List<AlbumItem>();
        for (int i = 0; i < albumItems.Count; i++)
        {
            AlbumItem item = albumItems[i];
            if (item.petNumber == petNumber)
                albumByPetNumber.Add(item);
        }

        return albumByPetNumber;
    }
}
