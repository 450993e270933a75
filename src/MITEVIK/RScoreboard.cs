/*
 * Keeps a high-score table in three parts. RScoreEntry holds one serializable score. RScoreItem is
 * an on-screen row that mirrors a name and score into TextMeshPro fields. RScoreboard sorts the
 * entries and copies them into the rows found under scoreItemParent. At Start the board loads the
 * list in MITEVIK.instance.data.highScores, pads it with ten placeholders when it is empty, then
 * sorts and draws it. A new score goes through addScorePrompt, then setCurrentName and
 * addScoreEntry. RScoreDataSim builds entries from parallel arrays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MITEVIK
{
    public class RScoreDataSim : MonoBehaviour
    {
        public string[] names;
        public int[] scores;
        public string[] dates;
        public List<RScoreEntry> scoreEntries;

        public void Awake()
        {
            // scores must have at least nameCount items, since both loops index it by the name
            // index.
            int nameCount = names.Length;

            scoreEntries = new List<RScoreEntry>();
            // Dates are used only when the dates array matches names in length; otherwise each
            // entry is stamped with the current time.
            if (nameCount == dates.Length)
            {
                for (int i = 0; i < nameCount; i++)
                {
                    // DateTime.Parse reads the text with the current culture and throws a
                    // FormatException on text it cannot read.
                    scoreEntries.Add(new RScoreEntry(names[i], scores[i], DateTime.Parse(dates[i])));
                }
            }
            else
            {
                for (int i = 0; i < nameCount; i++)
                {
                    scoreEntries.Add(new RScoreEntry(names[i], scores[i]));
                }
            }
        }
    }

    /// <summary>
    /// Sorts best first: the higher score goes ahead, and among equal scores the later dateOfEntry
    /// goes ahead. This is the order List.Sort gives scoreEntryList.
    /// </summary>
    [Serializable]
    public class RScoreEntry : IComparable<RScoreEntry>
    {
        public string name;
        public int score;
        public DateTime dateOfEntry;

        /// <summary>
        /// Placeholder used to pad an empty board: name "---", score 0.
        /// </summary>
        public RScoreEntry()
        {
            name = "---";
            score = 0;
            dateOfEntry = System.DateTime.Now;
        }

        public RScoreEntry(string tName, int tScore)
        {
            name = tName;
            score = tScore;
            dateOfEntry = System.DateTime.Now;
        }

        public RScoreEntry(string tName, int tScore, DateTime tDate)
        {
            name = tName;
            score = tScore;
            dateOfEntry = tDate;
        }

        public RScoreEntry(RScoreItem tScore)
        {
            name = tScore.Name;
            score = tScore.Score;
            dateOfEntry = System.DateTime.Now;
        }

        // implement the ICompareable interface for the scoreEntry
        public int CompareTo(RScoreEntry otherScore)
        {
            // A non-null entry always sorts ahead of null.
            if (otherScore == null)
            {
                return -1;
            }
            
            // Positive when the other score is higher, which puts this entry after it. Example:
            // this 40 and other 70 give 30, so the 70 sorts first.
            int diff = otherScore.score - score;

            if (diff != 0)
            {
                return diff;
            }
            else
            {
                // The arguments are reversed so that a newer entry sorts before an older one with
                // the same score.
                return DateTime.Compare(otherScore.dateOfEntry, dateOfEntry);
            }
        }
    }

    /// <summary>
    /// Scene row for one score. Assigning through the Name and Score properties also updates the
    /// display texts; the plain fields do not.
    /// </summary>
    public class RScoreItem : MonoBehaviour, IComparable<RScoreItem>
    {
        protected string name;
        protected int score;

        public DateTime dateOfEntry;

        public TMPro.TextMeshProUGUI nameDisplay;
        public TMPro.TextMeshProUGUI scoreDisplay;

        public RScoreItem()
        {
            Name = null;
            Score = 0;
            dateOfEntry = System.DateTime.Now;
        }

        public RScoreItem(string tName, int tScore)
        {
            Name = tName;
            Score = tScore;
            dateOfEntry = System.DateTime.Now;
        }

        public RScoreItem(RScoreEntry tScoreEntry)
        {
            Name = tScoreEntry.name;
            Score = tScoreEntry.score;
            dateOfEntry = tScoreEntry.dateOfEntry;
        }

        // name property to set the text field when values are set
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // A null name shows as "---"; the text is left alone when nameDisplay is
                // unassigned.
                name = value;
                if (name != null && nameDisplay != null)
                {
                    nameDisplay.text = name;
                }
                else if (nameDisplay != null)
                {
                    nameDisplay.text = "---";
                }
            }
        }

        // score property to set the score display when values are set
        public int Score
        {
            get
            {
                return score;
            }
            set
            {
                score = value;
                // Zero is written as "0" only when scoreDisplay is assigned; any other value is
                // written to scoreDisplay straight away.
                if (score != 0)
                {
                    scoreDisplay.text = score.ToString();
                }
                else if (score == 0 && scoreDisplay != null)
                {
                    scoreDisplay.text = "0";
                }
            }
        }

        /// <summary>
        /// Same ordering as RScoreEntry.CompareTo, reading Score and dateOfEntry from the row.
        /// </summary>
        public int CompareTo(RScoreItem otherScore)
        {
            if (otherScore == null)
            {
                return -1;
            }

            int diff = otherScore.Score - Score;

            if (diff != 0)
            {
                return diff;
            }
            else
            {
                return DateTime.Compare(otherScore.dateOfEntry, dateOfEntry);
            }
        }

        /// <summary>
        /// Copies only the name and score; the row's dateOfEntry stays as it was.
        /// </summary>
        public virtual void setValues(RScoreEntry tEntry)
        {
            Name = tEntry.name;
            Score = tEntry.score;
        }

        public virtual void setValues(string tName, int tScore)
        {
            Name = tName;
            Score = tScore;
        }
    }

    /// <summary>
    /// scoreList holds the rows and scoreEntryList the data; createScoreboard writes entry i into
    /// row i.
    /// </summary>
    public class RScoreboard : MonoBehaviour
    {
        public Transform scoreItemParent;
        public int currentScore;
        public string currentName;
        public GameObject scoreItemPrefab;
        public GameObject addScoreUI;
        public InputField nameField;

        public int maxAllowedScores = 10;

        [Header ("Data")]
        public List<RScoreItem> scoreList = new List<RScoreItem>();
        public List<RScoreEntry> scoreEntryList = new List<RScoreEntry>();
        public List<RScoreEntry> savedScoreEntries = new List<RScoreEntry>();

        public void Start()
        {
            // Rows are gathered from scoreItemParent's children in hierarchy order, so that order
            // is the on-screen ranking.
            scoreList = new List<RScoreItem>(scoreItemParent.GetComponentsInChildren<RScoreItem>());
            populateEntryList();
            buildScoreEntryList(scoreEntryList);
        }

        public void populateEntryList()
        {
            if (MITEVIK.instance != null)
            {
                if (MITEVIK.instance.data.highScores == null)
                {
                    MITEVIK.instance.data.highScores = new List<RScoreEntry>();
                }
                // The board now shares this list object with the game data, so adds, removals,
                // sorts and clears here change the stored high scores too.
                scoreEntryList = MITEVIK.instance.data.highScores;
            }

            // An empty board is filled with ten "---" placeholders, whatever maxAllowedScores is.
            if (scoreEntryList == null || scoreEntryList.Count == 0)
            {
                for (int i = 0; i < 10; i++)
                {
                    scoreEntryList.Add(new RScoreEntry());
                }
            }
            else
            {
                // Only reached with a non-empty list, which determineLastScoreName needs for its
                // first element.
                currentName = determineLastScoreName(); // Autofill last name entered for quick repeat scores
            }
        }

        public virtual void buildScoreEntryList (List<RScoreEntry> tData)
        {
            // Sorts the shared list best first, then redraws the rows.
            scoreEntryList.Sort();
            createScoreboard();
        }

        public virtual void addScorePrompt()
        {
            // check if there is currently max allowed scores
            if (scoreEntryList.Count >= maxAllowedScores)
            {
                // At capacity a score must qualify. The list is kept sorted best first, so the
                // last element is the lowest, and it is dropped before the name is entered.
                // Example: with ten entries, a lowest of 40 and a score of 55, the 40 entry goes.
                // Below capacity, any score, zero included, goes straight to the prompt.
                if (checkScores(currentScore))
                {
                    scoreEntryList.Remove(scoreEntryList[scoreEntryList.Count - 1]);
                }
                else
                {
                    return;
                }
            }

            // Prefills the field with the last name used, which populateEntryList takes from the
            // newest entry.
            if (currentName != null)
            {
                nameField.text = currentName; 
            }

            addScoreUI.SetActive(true);
        }

        /// <summary>
        /// True when the score is non-zero and at least equal to some entry's score. On true it
        /// also stores the score in currentScore.
        /// </summary>
        public virtual bool checkScores (int tScore)
        {
            if (tScore == 0)
            {
                return false;
            }
            // if score qualifies to be on the scoreboard return true to open input slot
            // else return false
            foreach (RScoreEntry item in scoreEntryList)
            {
                Debug.Log(item.score + " ? " + tScore);
                if (item.score <= tScore)
                {
                    currentScore = tScore;
                    return true;
                }
            }

            return false;
        }

        public virtual void addScoreEntry()
        {
            // currentName must not be null here, so it has to be set by setCurrentName or
            // populateEntryList first; it is stored upper-cased.
            RScoreEntry entry = new RScoreEntry(currentName.ToUpper(), currentScore);
            scoreEntryList.Add(entry);
            scoreEntryList.Sort();
            createScoreboard();
            addScoreUI.SetActive(false);
        }

        /// <summary>
        /// Appends without sorting or redrawing; buildScoreEntryList or createScoreboard must
        /// follow for the rows to change.
        /// </summary>
        public virtual void addScoreEntry(RScoreEntry tEntry)
        {
            // called when reading data from a saved location
            scoreEntryList.Add(tEntry);
        }
        

        public virtual void setCurrentName()
        {
            currentName = nameField.text;
        }

        public virtual void createScoreboard()
        {
            Debug.Log("ScoreEntryList Count = " + scoreEntryList.Count);
            // Needs at least as many rows in scoreList as entries, since entry i goes to row i.
            for (int i = 0; i < scoreEntryList.Count; i++)
            {
                scoreList[i].setValues(scoreEntryList[i]);
            }
        }

        public virtual void clearScoreboard()
        {
            scoreEntryList.Clear();
            // Empties the data list, which is shared with the stored high scores, and blanks every
            // row through the properties.
            foreach(RScoreItem item in scoreList)
            {
                item.Name = "---";
                item.Score = 0;
            }
        }

        public virtual void saveScoreboard()
        {
        }

        protected virtual string determineLastScoreName()
        {
            // Picks the entry with the latest dateOfEntry, and on equal dates the earlier one in
            // the list wins. The list must not be empty.
            RScoreEntry lastestScore = scoreEntryList[0];
            foreach (RScoreEntry item in scoreEntryList)
            {
                if (lastestScore.dateOfEntry < item.dateOfEntry)
                {
                    lastestScore = item;
                }
            }
            return lastestScore.name;
        }

        public void openBoard()
        {
            this.gameObject.SetActive(true);
        }

        public void closeBoard()
        {
            this.gameObject.SetActive(false);
        }

        public virtual void evaluateScoreForAchievement (int tScore)
        {
            if (MITEVIK.instance.gpgAchievements != null)
            {
                MITEVIK.instance.gpgAchievements.evaluateScoreForAchievement(tScore);
            }
        }
    }
}
