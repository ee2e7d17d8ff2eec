/*
 * Builds the bubble grid for levels 1 to 3, lowers it and adds a new top row on a frame count,
 * draws the HUD, detects when a level is cleared and keeps a top-five high-score table. Start lays
 * out two rows of twelve bubbles in the colours of the loaded scene, and every 5000th frame Update
 * calls moveDown and then the matching addRow. Each spawn first sets the level's prefabs kinematic
 * without gravity, then picks a colour into randPrefab, then instantiates it, so those steps must
 * stay in that order. OnGUI starts NextLevel once no bubble of the level's colours is left.
 * saveScore is static, so BubbleController can record the shared static score before returning to
 * scene 0.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BubblesGenerator : MonoBehaviour
{
    public Rigidbody bubblePrefabRed;
    public Rigidbody bubblePrefabGreen;
    public Rigidbody bubblePrefabYellow;
    public Rigidbody bubblePrefabBlue;
    /// <summary>
    /// Holds the colour picked by the last generateRandomPrefab call, and the spawn code reads it
    /// on the very next line, so a pick must come before each Instantiate.
    /// </summary>
    private Rigidbody randPrefab;
    private Rigidbody tempPrefab;
    public GUISkin theme;
    private int swarmSpeed;
    private BubbleController bubbleScript;

    // Score
    [System.NonSerialized]
    static public int score;
    /// <summary>
    /// These names are read from PlayerPrefs in Start and written beside each score by saveScore.
    /// Because score is static it survives Application.LoadLevel, so points carry from one level to
    /// the next.
    /// </summary>
    [System.NonSerialized]
    static public string pname;
    [System.NonSerialized]
    static public string uname;

    // Timer
    private int counter;

    /// <summary>
    /// Set the first time OnGUI sees the board empty, so NextLevel starts only once. OnGUI runs
    /// several times per frame and keeps seeing the empty board during the three-second wait.
    /// </summary>
    private bool levelCompleted;

    // Level 1 Bubble Structure: 2 Colors (Red & Yellow)
    public virtual void setBubblePrefabs_L1 ()
    {
        // These flags are written on the prefab assets, so every copy made afterwards is
        // kinematic, ignores gravity and stays fixed in the grid. Only the colours this level uses
        // are touched.
        bubblePrefabRed.rigidbody.useGravity = false;
        bubblePrefabRed.rigidbody.isKinematic = true;
        bubblePrefabYellow.rigidbody.useGravity = false;
        bubblePrefabYellow.rigidbody.isKinematic = true;
    }

    // Level 2 Bubble Structure: 3 Colors (Red Green & Yellow)
    public virtual void setBubblePrefabs_L2 ()
    {
        bubblePrefabRed.rigidbody.useGravity = false;
        bubblePrefabRed.rigidbody.isKinematic = true;
        bubblePrefabGreen.rigidbody.useGravity = false;
        bubblePrefabGreen.rigidbody.isKinematic = true;
        bubblePrefabYellow.rigidbody.useGravity = false;
        bubblePrefabYellow.rigidbody.isKinematic = true;
    }

    // Level 3 Bubble Structure: 4 Colors (Red Green Yellow & Blue)
    public virtual void setBubblePrefabs_L3 ()
    {
        bubblePrefabRed.rigidbody.useGravity = false;
        bubblePrefabRed.rigidbody.isKinematic = true;
        bubblePrefabGreen.rigidbody.useGravity = false;
        bubblePrefabGreen.rigidbody.isKinematic = true;
        bubblePrefabYellow.rigidbody.useGravity = false;
        bubblePrefabYellow.rigidbody.isKinematic = true;
        bubblePrefabBlue.rigidbody.useGravity = false;
        bubblePrefabBlue.rigidbody.isKinematic = true;
    }
    
    // Generate Random Prefabs Level 1
    public virtual void generateRandomPrefab_L1 ()
    {
        Rigidbody[] prefabArray = { bubblePrefabRed, bubblePrefabYellow };
        // Random.Range with integer bounds excludes the upper bound, so this yields index 0 or 1,
        // red or yellow with equal odds. Levels 2 and 3 pass 3 and 4 to match their array lengths.
        randPrefab = prefabArray[Random.Range(0,2)];
    }

    // Generate Random Prefabs Level 2
    public virtual void generateRandomPrefab_L2 ()
    {
        Rigidbody[] prefabArray = { bubblePrefabRed, bubblePrefabGreen, bubblePrefabYellow };
        randPrefab = prefabArray[Random.Range(0,3)];
    }

    // Generate Random Prefabs Level 3
    public virtual void generateRandomPrefab_L3 ()
    {
        Rigidbody[] prefabArray = { bubblePrefabRed, bubblePrefabGreen, bubblePrefabYellow, bubblePrefabBlue };
        randPrefab = prefabArray[Random.Range(0,4)];
    }

    // Generate First Set of Bubbles
    public virtual void Start ()
    {
        pname = PlayerPrefs.GetString("pname");
        uname = PlayerPrefs.GetString("uname");
        // counter restarts at zero in every scene, so the first drop comes 5000 frames after the
        // level loads.
        counter = 0;
        
        // Level 1
        if (Application.loadedLevel == 1) {
            setBubblePrefabs_L1();

            var x = -5; //x-coordinate of first position is -5
            var y = 9; //y-coordinate of first position is 9
            // Two rows of twelve at unit spacing: x runs from -5 to 6 and y is 9 and then 8,
            // giving 24 bubbles whose indexX and indexY equal their spawn coordinates.
            for (var i = 0; i <= 1; i++) {
                for (var j = 0; j <= 11; j++) {
                    generateRandomPrefab_L1();
                    tempPrefab = (Rigidbody) Instantiate(randPrefab, new Vector3(x, y, 5), Quaternion.identity);
                    // BubbleController treats a bubble as part of the swarm only while its parent
                    // is tagged bubbleswarm, and it ends the game on that condition.
                    tempPrefab.transform.parent = this.transform;
                    bubbleScript = tempPrefab.gameObject.GetComponent<BubbleController>();
                    bubbleScript.indexX = x;
                    bubbleScript.indexY = y;
                    x = x + 1;
                }
            y = y - 1;
            // x must go back to -5 here, or the second row would start at 7.
            x = -5;
            }

        // Level 2
        } else if (Application.loadedLevel == 2) {
            setBubblePrefabs_L2();

            var x = -5; //x-coordinate of first position is -5
            var y = 9; //y-coordinate of first position is 9
            for (var i = 0; i <= 1; i++) {
                for (var j = 0; j <= 11; j++) {
                    generateRandomPrefab_L2();
                    tempPrefab = (Rigidbody) Instantiate(randPrefab, new Vector3(x, y, 5), Quaternion.identity);
                    tempPrefab.transform.parent = this.transform;
                    bubbleScript = tempPrefab.gameObject.GetComponent<BubbleController>();
                    bubbleScript.indexX = x;
                    bubbleScript.indexY = y;
                    x = x + 1;
                }
            y = y - 1;
            x = -5;
            }

        // Level 3
        } else if (Application.loadedLevel == 3) {
            // Set kinematic
            setBubblePrefabs_L3();

            // This is the same layout as levels 1 and 2; only the set of colours differs.
            var x = -5; //x-coordinate of first position is -5
            var y = 9; //y-coordinate of first position is 9
            for (var i = 0; i <= 1; i++) {
                for (var j = 0; j <= 11; j++) {
                    generateRandomPrefab_L3();
                    tempPrefab = (Rigidbody) Instantiate(randPrefab, new Vector3(x, y, 5), Quaternion.identity);
                    tempPrefab.transform.parent = this.transform;
                    bubbleScript = tempPrefab.gameObject.GetComponent<BubbleController>();
                    bubbleScript.indexX = x;
                    bubbleScript.indexY = y;
                    x = x + 1;
                }
                y = y - 1;
                x = -5;
            }
        }
    }

    // Update Timer
    public virtual void Update ()
    {
        // This counts frames, not seconds, so the drop interval depends on frame rate: at 60
        // frames per second, 5000 frames are about 83 seconds.
        counter++;

        // After (counter) iterations, move down Y-axis and add the row at the top
        if (counter == 5000) {
            // moveDown runs before addRow so the new row at y = 9 fills the space the old top row
            // just left. If this object is the unrotated bubbleswarm, rows at 9 and 8 move to 8
            // and 7.
            moveDown();
            if (Application.loadedLevel == 1) {
                addRow_L1();
            } else if (Application.loadedLevel == 2) {
                addRow_L2();
            } else if (Application.loadedLevel == 3) {
                addRow_L3();
            }
            counter = 0;
        }

        // Quit to main menu
        if (Input.GetKeyDown("escape")) {
            // Quitting with escape still enters the current score in the table before returning to
            // scene 0.
            saveScore();
            Application.LoadLevel(0);
        }
    }

    // Generate Additional Bubbles Level 1
    public virtual void addRow_L1 ()
    {
        //Set kinematic
        setBubblePrefabs_L1();

        // Every new row appears at the same top position y = 9, and space for it comes only from
        // the moveDown call that runs just before this method in Update.
        var x = -5;
        var y = 9;
        for (var j = 0; j <= 11; j++) {
            //Give a random bubble
            generateRandomPrefab_L1();
            tempPrefab = (Rigidbody) Instantiate(randPrefab, new Vector3(x, y, 5), Quaternion.identity);
            tempPrefab.transform.parent = this.transform;
            bubbleScript = tempPrefab.gameObject.GetComponent<BubbleController>();
            bubbleScript.indexX = x;
            bubbleScript.indexY = y;
            x = x + 1;
        }
    }

    // Generate Additional Bubbles Level 2
    public virtual void addRow_L2 ()
    {
        //Set kinematic
        setBubblePrefabs_L2();

        var x = -5;
        var y = 9;
        for (var j = 0; j <= 11; j++) {
            //Give a random bubble
            generateRandomPrefab_L2();
            tempPrefab = (Rigidbody) Instantiate(randPrefab, new Vector3(x, y, 5), Quaternion.identity);
            tempPrefab.transform.parent = this.transform;
            bubbleScript = tempPrefab.gameObject.GetComponent<BubbleController>();
            bubbleScript.indexX = x;
            bubbleScript.indexY = y;
            x = x + 1;
        }
    }
    // Generate Additional Bubbles Level 3
    public virtual void addRow_L3 ()
    {
        //Set kinematic
        setBubblePrefabs_L3();

        var x = -5;
        var y = 9;
        for (var j = 0; j <= 11; j++) {
            //Give a random bubble
            generateRandomPrefab_L3();
            tempPrefab = (Rigidbody) Instantiate(randPrefab, new Vector3(x, y, 5), Quaternion.identity);
            tempPrefab.transform.parent = this.transform;
            bubbleScript = tempPrefab.gameObject.GetComponent<BubbleController>();
            bubbleScript.indexX = x;
            bubbleScript.indexY = y;
            x = x + 1;
        }
    }

    // Bubble Y-axis Movement
    public virtual void moveDown ()
    {
        // The swarm is found by tag on each call. FindGameObjectWithTag returns null when nothing
        // has the tag, and Translate would then throw.
        var bubbleSwarm = GameObject.FindGameObjectWithTag("bubbleswarm");
        bubbleSwarm.transform.Translate(Vector3.down);
    }


    // HUD and Victory Conditions
    public virtual void OnGUI ()
    {
        GUI.skin = theme;
        GUI.Label(new Rect(10,10,200,50), "Player: " + uname + " (" + pname +")");
        GUI.Label(new Rect(10,50,200,50), "Level: " + Application.loadedLevel);
        GUI.Label(new Rect(10,90,200,50), "Score: " + score);

        // Get the GameObjects with the tags assigned
        GameObject[] bubbleRed_object = null;
        GameObject[] bubbleYellow_object = null;
        GameObject[] bubbleGreen_object = null;
        GameObject[] bubbleBlue_object = null;
        // The level is cleared only when no object has any of its colour tags. Greyed bubbles
        // still count until their one-second delayed Destroy has run.
        if (Application.loadedLevel == 1) {
            bubbleRed_object = GameObject.FindGameObjectsWithTag("bubbleRed");
            bubbleYellow_object = GameObject.FindGameObjectsWithTag("bubbleYellow");
            if (bubbleRed_object.Length == 0 && bubbleYellow_object.Length == 0) {
                GUI.Label(new Rect(450,150,200,50), "LEVEL 1 COMPLETE!");
                if (!levelCompleted) {
                    levelCompleted = true;
                    StartCoroutine(NextLevel(1));
                }
            }
        } else if (Application.loadedLevel == 2) {
            bubbleRed_object = GameObject.FindGameObjectsWithTag("bubbleRed");
            bubbleYellow_object = GameObject.FindGameObjectsWithTag("bubbleYellow");
            bubbleGreen_object = GameObject.FindGameObjectsWithTag("bubbleGreen");
            if (bubbleRed_object.Length == 0 && bubbleYellow_object.Length == 0 && bubbleGreen_object.Length == 0) {
                GUI.Label(new Rect(450,150,200,50), "LEVEL 2 COMPLETE!");
                if (!levelCompleted) {
                    levelCompleted = true;
                    StartCoroutine(NextLevel(2));
                }
            }
        } else if (Application.loadedLevel == 3) {
            bubbleBlue_object = GameObject.FindGameObjectsWithTag("bubbleBlue");
            bubbleRed_object = GameObject.FindGameObjectsWithTag("bubbleRed");
            bubbleYellow_object = GameObject.FindGameObjectsWithTag("bubbleYellow");
            bubbleGreen_object = GameObject.FindGameObjectsWithTag("bubbleGreen");
            // Clearing level 3 ends the game, so NextLevel(3) saves the score and returns to the
            // menu.
            if ((bubbleBlue_object.Length == 0) && (bubbleRed_object.Length == 0) && (bubbleYellow_object.Length == 0) && (bubbleGreen_object.Length == 0)) {
                GUI.Label(new Rect(400,150,300,50), "CONGRATULATIONS YOU HAVE COMPLETED THE GAME!!");
                if (!levelCompleted) {
                    levelCompleted = true;
                    StartCoroutine(NextLevel(3));
                }
            }
        }
    }

    // Transition between levels
    public virtual IEnumerator NextLevel ( int level  )
    {
        // Each branch waits three seconds while the completion label stays on screen, then loads
        // the next scene index. Level 3 saves the score before waiting and goes back to scene 0.
        if (level == 1) {
            yield return new WaitForSeconds(3);
            Application.LoadLevel(2);
        }
        if (level == 2) {
            yield return new WaitForSeconds(3);
            Application.LoadLevel(3);
        }
        if (level == 3) {
            saveScore();
            yield return new WaitForSeconds(3);
            Application.LoadLevel(0);
        }
    }

    // Highscore
    public static void saveScore ()
    {
        var CurScore = 0;
        var CurPlayerName = "";
        var CurUserName = "";

        var tempScore = 0;
        var tempPlayerName = "";
        var tempUserName = "";

        CurScore = score;
        CurPlayerName = pname;
        CurUserName = uname;

        // Slots 0 to 4 hold scores in descending order. A stored score below the carried one is
        // swapped out and carried down; a tie keeps the stored entry above. An empty slot takes
        // the carried entry, and the carry becomes 0 with empty names, so later empty slots fill
        // with zero rows. Example: stored 50, 30, 10 and a score of 40 become 50, 40, 30, 10, 0.
        // Anything carried past slot 4 is dropped.
        for (var i = 0; i<5; i++) {
            if (PlayerPrefs.HasKey("score" + i)) {
                if (PlayerPrefs.GetInt("score" + i) < CurScore) {
                    // The displaced entry is saved before it is overwritten so it can move down to
                    // the next slot.
                    tempScore = PlayerPrefs.GetInt("score" + i);
                    tempPlayerName = PlayerPrefs.GetString("pname" + i);
                    tempUserName = PlayerPrefs.GetString("uname" + i);
                    PlayerPrefs.SetInt("score" + i, CurScore);
                    PlayerPrefs.SetString("pname" + i, CurPlayerName);
                    PlayerPrefs.SetString("uname" + i, CurUserName);
                    CurScore = tempScore;
                    CurPlayerName = tempPlayerName;
                    CurUserName = tempUserName;
                }
            } else {
                PlayerPrefs.SetInt("score" + i , CurScore);
                PlayerPrefs.SetString("pname" + i, CurPlayerName);
                PlayerPrefs.SetString("uname" + i, CurUserName);
                CurScore = 0;
                CurPlayerName = string.Empty;
                CurUserName = string.Empty;
            }
        }
    }
}
