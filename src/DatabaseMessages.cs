/// <summary>
/// Maps each database-related ItemCode to the English text for prompts and error boxes, covering
/// registration, update, backup and restore, deletion, transfer, table limits and missing files. A
/// switch returns a fixed literal per code, and Code0 and every value without a case both yield an
/// empty string.
/// </summary>
public class DatabaseMessages {
    /// <summary>
    /// Pure lookup: it neither logs nor throws, and it returns only the string.
    /// </summary>
    public static string GetDatabaseMessage(ItemCode code) {
        switch (code) {
        case ItemCode.Code0:
            return "";
        case ItemCode.Code1:
            return "Register all of the music files on the drive?";
        case ItemCode.Code2:
            return "Update database?";
        case ItemCode.Code4:
            // An embedded \n splits the message into lines when shown; the space before it stays
            // at the end of the first line.
            return "There is not enough space on the backup drive. \nCheck the free space.";
        case ItemCode.Code5:
            return "Incorrect backup folder.";
        case ItemCode.Code6:
            return "The contents of the restore destination database will be lost. \nContinue restoring?";
        case ItemCode.Code7:
            return "There is not enough space on the restore destination. \nCheck the free space.";
        case ItemCode.Code8:
            return "Cannot be registered in the database.";
        case ItemCode.Code10:
            return "The music file will be deleted from the database.";
        case ItemCode.Code11:
            return "The music files will be deleted from the database.";
        case ItemCode.Code12:
            return "The music file is registered on a playlist. \nDelete this file?";
        case ItemCode.Code13:
            return "Music files registered on playlists are included. \nDelete these files?";
        case ItemCode.Code14:
            // Code14 and Code48 share the opening sentence; Code14 adds that the entry's data will
            // be deleted, Code48 does not.
            return "The music piece’s actual file does not exist. \nThe file’s data will be deleted.";
        case ItemCode.Code15:
            return "A file with the same names already exist in the transfer destination.";
        case ItemCode.Code16:
            return "The playlist will be deleted from the database.";
        case ItemCode.Code17:
            return "The playlist is not stored.\nContinue?";
        case ItemCode.Code18:
            // The counts 99, 40, 50000, 1000 and 5000 in these texts are wording only; nothing in
            // this method checks or derives them, so the text must be edited if the numbers are to
            // change.
            return "There are more than 99 music files, so some could not be registered.";
        case ItemCode.Code19:
            return "There are more than 40 music files, so some could not be registered.";
        case ItemCode.Code20:
            return "The playlist already exists.";
        case ItemCode.Code21:
            return "Transfer was not possible because there is already a playlist with the same file name in the transfer destination.";
        // No case is written for codes numbered 3, 9, 22 or 29; if ItemCode has such values, they
        // reach the final return and give an empty string.
        case ItemCode.Code23:
            return "Some music files could not be registered because the actual files do not exist.";
        case ItemCode.Code24:
            return "The playlist’s actual file does not exist.\nThe playlist’s data will be deleted.";
        case ItemCode.Code25:
            return "The current device became unavailable.";
        case ItemCode.Code26:
            return "Incorrect restore folder.";
        case ItemCode.Code27:
            return "A file with the same names already exist.";
        case ItemCode.Code28:
            return "There are more than 50000 music files, so some could not be registered.";
        // Code30 is for a run that registered nothing, as opposed to Code23, where only some files
        // were skipped.
        case ItemCode.Code30:
            return "There was no music file that was able to be registered.";
        case ItemCode.Code31:
            return "There is not enough space on the transport drive.\nCheck the free space.";
        case ItemCode.Code32:
            return "There is not enough space on the import drive.\nCheck the free space.";
        case ItemCode.Code33:
            return "A printer error occurred.";
        case ItemCode.Code34:
            // Code34 to Code44 form one family, one per database table, and differ only in the
            // table name.
            return "Master table's data reached limitation.";
        case ItemCode.Code35:
            return "Filename table's data reached limitation.";
        case ItemCode.Code36:
            return "PathName table's data reached limitation.";
        case ItemCode.Code37:
            return "MusicName table's data reached limitation.";
        case ItemCode.Code38:
            return "Artist table's data reached limitation.";
        case ItemCode.Code39:
            return "Album table's data reached limitation.";
        case ItemCode.Code40:
            return "Genre table's data reached limitation.";
        case ItemCode.Code41:
            return "RecYear table's data reached limitation.";
        case ItemCode.Code42:
            return "BPM table's data reached limitation.";
        case ItemCode.Code43:
            return "Playlist table's data reached limitation.";
        case ItemCode.Code44:
            return "Category table's data reached limitation.";
        case ItemCode.Code45:
            return "There are more than 1000 playlist files, so this file could not be registered.";
        case ItemCode.Code46:
            return "There is not enough space on the drive. \nCheck the free space.";
        case ItemCode.Code47:
            return "Database doesn't exist.";
        case ItemCode.Code48:
            return "The music piece’s actual file does not exist.";
        case ItemCode.Code49:
            // Unlike the other limit texts, this one ends by asking whether to continue.
            return "The 5,000 Folder limitation has been reached.\nPlease reduce the amount of Folders before continuing.\nContinue the process?";
        case ItemCode.Code50:
            return "Could not analyze BPM.";
        case ItemCode.Code51:
            return "Keep all existing playlist information?";
        // Code52 and Code53 return identical text; Code54 differs only in saying "Playlist"
        // instead of "All playlist".
        case ItemCode.Code52:
            return "The create database is not yet complete.\nAll playlist will be deleted.\nAre you sure you want to exit?";
        case ItemCode.Code53:
            return "The create database is not yet complete.\nAll playlist will be deleted.\nAre you sure you want to exit?";
        case ItemCode.Code54:
            return "The create database is not yet complete.\nPlaylist will be deleted.\nAre you sure you want to exit?";
        case ItemCode.Code55:
            return "Warning! All Playlists will be lost, Continue?";
        case ItemCode.Code56:
            return "The file does not exist.";
        }
        // Fallback for any value not matched above, giving the same empty string as Code0.
        return "";
    }
}
