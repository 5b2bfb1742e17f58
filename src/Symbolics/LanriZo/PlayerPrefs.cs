/*
 * Persists small settings, plus one saved game per difficulty, as files in the Android activity's
 * FilesDir, using one shared SharpSerializer. Init must run first: it builds every file path and
 * loads prefs.dat, or starts an empty Prefs when that file is absent. Each SetInt, SetString or
 * SetFloat updates the in-memory Prefs and rewrites the whole prefs file at once. Saved games are
 * chosen by difficulty 0, 1 or 2, which map to easy.dat, normal.dat and hard.dat.
 */
using Android.OS;
using Microsoft.Xna.Framework.Content;
using Polenter.Serialization;
using System;
using System.Collections.Generic;

namespace LanriZo
{
    public static class PlayerPrefs
    {
        private static Prefs prefs;

        /// <summary>
        /// Shared by the prefs file and the saved-game files alike.
        /// </summary>
        public static SharpSerializer serializer = new SharpSerializer(true);

        private static string prefsFile;

        private static string easySavedGameFile;
        private static string normalSavedGameFile;
        private static string hardSavedGameFile;

        public static SavedGame easySavedGame;
        public static SavedGame normalSavedGame;
        public static SavedGame hardSavedGame;

        public static void Init()
        {
            // All four paths are built from FilesDir, so Activity1.Instance must exist before Init
            // runs.
            prefsFile = System.IO.Path.Combine(Symbolics.Activity1.Instance.FilesDir.ToString(), "prefs.dat");

            easySavedGameFile = System.IO.Path.Combine(Symbolics.Activity1.Instance.FilesDir.ToString(), "easy.dat");
            normalSavedGameFile = System.IO.Path.Combine(Symbolics.Activity1.Instance.FilesDir.ToString(), "normal.dat");
            hardSavedGameFile = System.IO.Path.Combine(Symbolics.Activity1.Instance.FilesDir.ToString(), "hard.dat");



            if (System.IO.File.Exists(prefsFile))
            {
                prefs = serializer.Deserialize(prefsFile) as Prefs;
            }
            else
            {
                // On first launch the file is absent, so empty dictionaries let the Set calls
                // work.
                prefs = new Prefs();
            }
        }

        public static void Save()
        {
            // Writes every string, int and float entry, not just the one that changed.
            serializer.Serialize(prefs, prefsFile);
        }

        /// <summary>
        /// Adds the key or overwrites its value, then saves immediately; ten calls in a row mean
        /// ten file writes.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            if (prefs.Ints.ContainsKey(key))
            {
                prefs.Ints[key] = value;
            }

            else
            {
                prefs.Ints.Add(key, value);
            }

            Save();
        }

        /// <summary>
        /// Any difficulty other than 0, 1 or 2 writes nothing and raises no error.
        /// </summary>
        public static void SaveGame(SavedGame savedGame, int difficulty)
        {
            if (difficulty == 0)
            {
                serializer.Serialize(savedGame, easySavedGameFile);
            }
            else if(difficulty == 1)
            {
                serializer.Serialize(savedGame, normalSavedGameFile);
            }
            else if(difficulty == 2)
            {
                serializer.Serialize(savedGame, hardSavedGameFile);
            }
        }

        /// <summary>
        /// Returns null for an unknown difficulty, a missing file, or any failure while reading or
        /// casting. Failures are logged to the console, including the inner exception's message
        /// when there is one.
        /// </summary>
        public static SavedGame LoadSavedGame(int difficulty)
        {
            try
            {
                if (difficulty == 0)
                {
                    if (System.IO.File.Exists(easySavedGameFile))
                    {
                        // A file holding some other type makes this cast throw, and the catch
                        // turns that into null.
                        return (SavedGame)serializer.Deserialize(easySavedGameFile);
                    }
                    return null;
                }
                else if (difficulty == 1)
                {
                    if (System.IO.File.Exists(normalSavedGameFile))
                    {
                        return (SavedGame)serializer.Deserialize(normalSavedGameFile);
                    }
                    return null;
                }
                else if (difficulty == 2)
                {
                    if (System.IO.File.Exists(hardSavedGameFile))
                    {
                        return (SavedGame)serializer.Deserialize(hardSavedGameFile);
                    }
                    return null;
                }
                return null;
            }
            catch(Exception e)
            {
                Console.WriteLine("Error loading saved game: " + e.Message);
                Console.WriteLine("Inner Exception: " + (e.InnerException != null ? e.InnerException.Message : string.Empty));
                return null;
            }
        }

        /// <summary>
        /// Removes the file for that difficulty if it is present. Unknown difficulties and I/O
        /// errors leave the files as they are, and I/O errors are logged.
        /// </summary>
        public static void DeleteSavedGame(int difficulty)
        {
            try
            {
                if (difficulty == 0)
                {
                    if (System.IO.File.Exists(easySavedGameFile))
                    {
                        System.IO.File.Delete(easySavedGameFile);
                    }
                }
                else if (difficulty == 1)
                {
                    if (System.IO.File.Exists(normalSavedGameFile))
                    {
                        System.IO.File.Delete(normalSavedGameFile);
                    }
                }
                else if (difficulty == 2)
                {
                    if (System.IO.File.Exists(hardSavedGameFile))
                    {
                        System.IO.File.Delete(hardSavedGameFile);
                    }
                }
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public static void SetString(string key, string value)
        {
            if (prefs.Strings.ContainsKey(key))
            {
                prefs.Strings[key] = value;
            }

            else
            {
                prefs.Strings.Add(key, value);
            }

            Save();
        }

        public static void SetFloat(string key, float value)
        {
            if (prefs.Floats.ContainsKey(key))
            {
                prefs.Floats[key] = value;
            }

            else
            {
                prefs.Floats.Add(key, value);
            }

            Save();
        }

        /// <summary>
        /// Throws KeyNotFoundException for a missing key, so check HasIntKey first. Ints, Strings
        /// and Floats are separate, so the same key may exist in each.
        /// </summary>
        public static int GetInt(string key)
        {
            return prefs.Ints[key];
        }

        public static string GetString(string key)
        {
            return prefs.Strings[key];
        }

        public static float GetFloat(string key)
        {
            return prefs.Floats[key];
        }

        /// <summary>
        /// Gives the same answer as ContainsKey on the string dictionary; use it before GetString.
        /// </summary>
        public static bool HasStringKey(string key)
        {
            if(prefs.Strings.ContainsKey(key))
            {
                return true;
            }
            return false;
        }

        public static bool HasIntKey(string key)
        {
            if (prefs.Ints.ContainsKey(key))
            {
                return true;
            }
            return false;
        }

        public static bool HasFloatKey(string key)
        {
            if (prefs.Floats.ContainsKey(key))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// In-memory form of prefs.dat: three dictionaries keyed by name, all created empty by the
    /// parameterless constructor so that a fresh instance is ready for Add.
    /// </summary>
    public class Prefs
    {
        public Dictionary<string, string> Strings
        {
            get;
            set;
        }

        public Dictionary<string, int> Ints
        {
            get;
            set;
        }

        public Dictionary<string, float> Floats
        {
            get;
            set;
        }

        public Prefs()
        {
            Strings = new Dictionary<string, string>();
            Ints = new Dictionary<string, int>();
            Floats = new Dictionary<string, float>();
        }
    }

    /// <summary>
    /// Snapshot of one game in progress, written and read whole by SaveGame and LoadSavedGame.
    /// </summary>
    public class SavedGame
    {
        public int columns { get; set; }
        public int rows { get; set; }
        public Symbolics.Tile[,] tiles { get; set; }
        public bool[,] isFilled { get; set; }
        public int score { get; set; }
        public int level { get; set; }
        /// <summary>
        /// SaveGame picks the file from its own difficulty argument, not from this property.
        /// </summary>
        public int difficulty { get; set; }
        public Symbolics.Tile currentTile { get; set; }
        public Symbolics.Tile nextTile { get; set; }
        public int garbageLevel { get; set; }

        public SavedGame()
        {

        }

        /// <summary>
        /// Note the parameter order: garbageLevel comes before currentTile and nextTile. The arrays
        /// are stored by reference, so changes the caller makes to them afterwards show here until
        /// the object is serialized.
        /// </summary>
        public SavedGame(int columns, int rows, Symbolics.Tile[,] tiles, bool[,] isFilled, int score, int level, int difficulty, int garbageLevel, Symbolics.Tile currentTile, Symbolics.Tile nextTile)
        {
            this.columns = columns;
            this.rows = rows;
            this.tiles = tiles;
            this.isFilled = isFilled;
            this.score = score;
            this.level = level;
            this.difficulty = difficulty;
            this.garbageLevel = garbageLevel;
            this.currentTile = currentTile;
            this.nextTile = nextTile;
        }
    }
}
