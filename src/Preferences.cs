/*
 * Keeps the sound setting, current level, highest unlocked level and score both in memory and in
 * PlayerPrefs. Instance creates one object on first use, whose constructor loads the saved values,
 * and every property setter writes all four values back at once.
 */
using UnityEngine;

public class Preferences : MonoBehaviour
{
    static Preferences _instance = null;

    int _score;
    int _sound = 1;
    int _Level = 1;
    int _LevelUnlock = 1;

    Preferences()
    {
        Load();
    }

    /// <summary>
    /// Created lazily with new rather than attached to a GameObject, then kept in the static field
    /// for later calls.
    /// </summary>
    public static Preferences Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Preferences();
            }
            return _instance;
        }
    }

    void Load()
    {
        // Missing keys read as the defaults: 1, and 0 for the score.
        _sound = PlayerPrefs.GetInt("_sound", 1);
        _Level = PlayerPrefs.GetInt("_Level", 1);
        _LevelUnlock = PlayerPrefs.GetInt("_LevelUnlock", 1);
        _score = PlayerPrefs.GetInt("_score");
    }

    void Save()
    {
        PlayerPrefs.SetInt("_sound", _sound);
        PlayerPrefs.SetInt("_Level", _Level);
        PlayerPrefs.SetInt("_LevelUnlock", _LevelUnlock);
        PlayerPrefs.SetInt("_score", _score);
    }

    public void Reset()
    {
        // Wipes every PlayerPrefs key, including the per-level unlock keys, then reloads the
        // defaults.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Load();
    }

    public int Sound
    {
        get { return _sound; }
        set
        {
            _sound = value;
            Save();
        }
    }

    /// <summary>
    /// Increments such as Level++ run the getter and then this setter, so each one saves
    /// immediately.
    /// </summary>
    public int Level
    {
        get { return _Level; }
        set
        {
            _Level = value;
            Save();
        }
    }

    public int UnlockLevel
    {
        get { return _LevelUnlock; }
        set
        {
            _LevelUnlock = value;
            Save();
        }
    }

    public int Score
    {
        get { return _score; }
        set
        {
            _score = value;
            Save();
        }
    }
}
