/// <summary>
/// Turns genre text of the form "(n)" into a name from a fixed 148-entry table, for both strings
/// and raw bytes. Both methods strip trailing NUL characters and take the digits between a leading
/// "(" and the first ")". When those parse to an index inside the table, they return the table
/// entry. In every other case, including any exception, the input comes back unchanged (decoded
/// with the caller's encoding for bytes).
/// </summary>
public class GenreTable {
    /// <summary>
    /// Matches the last index of Genres (148 names, 0–147); the methods below bound lookups by
    /// Genres.Length rather than by this field.
    /// </summary>
    public static byte LastGenreIndex = 147;
    public static string[] Genres = new string[] {
        "Blues", "Classic Rock", "Country", "Dance", "Disco", "Funk", "Grunge", "Hip-Hop",
        "Jazz", "Metal", "New Age", "Oldies", "Other", "Pop", "R&B", "Rap",
        "Reggae", "Rock", "Techno", "Industrial", "Alternative", "Ska", "Death Metal", "Pranks",
        "Soundtrack", "Euro-Techno", "Ambient", "Trip-Hop", "Vocal", "Jazz+Funk", "Fusion", "Trance",
        "Classical", "Instrumental", "Acid", "House", "Game", "Sound Clip", "Gospel", "Noise",
        "AlternRock", "Bass", "Soul", "Punk", "Space", "Meditative", "Instrumental Pop", "Instrumental Rock",
        "Ethnic", "Gothic", "Darkwave", "Techno-Industrial", "Electronic", "Pop-Folk", "Eurodance", "Dream",
        "Southern Rock", "Comedy", "Cult", "Gangsta", "Top 40", "Christian Rap", "Pop/Funk", "Jungle",
        "Native American", "Cabaret", "New Wave", "Psychedelic", "Rave", "Showtunes", "Trailer", "Lo-Fi",
        "Tribal", "Acid Punk", "Acid Jazz", "Polka", "Retro", "Musical", "Rock & Roll", "Hard Rock",
        "Folk", "Folk-Rock", "National Folk", "Swing", "Fast Fusion", "Bebob", "Latin", "Revival",
        "Celtic", "Bluegrass", "Avantgarde", "Gothic Rock", "Progressive Rock", "Psychedelic Rock", "Symphonic Rock", "Slow Rock",
        "Big Band", "Chorus", "Easy Listening", "Acoustic", "Humour", "Speech", "Chanson", "Opera",
        "Chamber Music", "Sonata", "Symphony", "Booty Bass", "Primus", "Porn Groove", "Satire", "Slow Jam",
        "Club", "Tango", "Samba", "Folklore", "Ballad", "Power Ballad", "Rhythmic Soul", "Freestyle",
        "Duet", "Punk Rock", "Drum Solo", "A capella", "Euro-House", "Dance Hall", "Goa", "Drum & Bass",
        "Club-House", "Hardcore", "Terror", "Indie", "BritPop", "Negerpunk", "Polsk Punk", "Beat",
        "Christian Gangsta", "Heavy Metal", "Black Metal", "Crossover", "Contemporary Classical", "Christian Rock", "Merengue", "Salsa",
        "Thrash Metal", "Anime", "JPop", "SynthPop"
    };
    public static string ResolveGenreName(string genre) {
        if (genre == null) {
            return "";
        }
        if (genre == "") {
            return "";
        }
        // A single character cannot hold "(n)", so it is returned as is.
        if (genre.Length < 2) {
            return genre;
        }
        try {
            // Trailing NULs are removed only for parsing; the fallback returns the untrimmed
            // input. Input made only of NULs trims to empty, Substring then throws, and the catch
            // returns the input.
            string trimmed = genre.TrimEnd('\0');
            string number = "";
            if (trimmed.Substring(0, 1) == "(") {
                for (int index = 1; index < trimmed.Length; index++) {
                    if (trimmed.Substring(index, 1) == ")") {
                        // Only text up to the first ")" counts: "(17)Rock" yields "17" and so
                        // "Rock", while "()" yields an empty number and falls through.
                        number = trimmed.Substring(1, index - 1);
                        break;
                    }
                }
            }
            if (number != "") {
                int genreIndex;
                // Negative or too-large numbers such as "(-1)" or "(300)" fail the range test, and
                // the input is returned unchanged.
                if (int.TryParse(number, out genreIndex) && 0 <= genreIndex && genreIndex < Genres.Length) {
                    return Genres[genreIndex];
                }
            }
        } catch (System.Exception) {
        }
        return genre;
    }
    public static string DecodeGenreBytes(byte[] data, System.Text.Encoding encoding) {
        if (data == null) {
            return "";
        }
        try {
            // Fewer than two bytes cannot hold "(n)", so they are decoded directly.
            if (data.Length < 2) {
                return encoding.GetString(data);
            }
            // Bytes are read as ASCII only to find the number; both fallback returns use the
            // caller's encoding instead.
            string trimmed = System.Text.Encoding.ASCII.GetString(data).TrimEnd('\0');
            string number = "";
            if (trimmed.Substring(0, 1) == "(") {
                for (int index = 1; index < trimmed.Length; index++) {
                    if (trimmed.Substring(index, 1) == ")") {
                        number = trimmed.Substring(1, index - 1);
                        break;
                    }
                }
            }
            if (number != "") {
                int genreIndex;
                if (int.TryParse(number, out genreIndex) && 0 <= genreIndex && genreIndex < Genres.Length) {
                    return Genres[genreIndex];
                }
            }
        } catch (System.Exception) {
        }
        return encoding.GetString(data);
    }
}
