/*
 * Fires a random bubble of the current level's colours from the cannon. Pressing space picks a
 * colour and shows it as a fixed preview; releasing space removes the preview and launches a
 * physics bubble along the cannon's aim. Every frame, Update marks the level's prefabs dynamic
 * with gravity before it handles input, so the fired copy inherits those flags. The chosen prefab
 * and the preview are carried from the press to the release.
 */
using UnityEngine;

[System.Serializable]
public class CannonShootingController : MonoBehaviour
{
    public Rigidbody bubblePrefabRed;
    public Rigidbody bubblePrefabGreen;
    public Rigidbody bubblePrefabYellow;
    public Rigidbody bubblePrefabBlue;
    private Rigidbody randPrefab;
    /// <summary>
    /// randPrefab2 is always set together with randPrefab, so the preview shows exactly the colour
    /// that is fired.
    /// </summary>
    private Rigidbody randPrefab2;
    private Rigidbody tempPrefab;
    private Rigidbody tempPrefab2;
    private BubbleController bubbleScript;

    /// <summary>
    /// These flags are set on the prefab assets, not on instances. They undo the kinematic state
    /// the grid generator sets whenever the two scripts reference the same assets.
    /// </summary>
    public virtual void setBubblePrefabs_L1 ()
    {
        bubblePrefabRed.rigidbody.useGravity=true;
        bubblePrefabRed.rigidbody.isKinematic=false;
        bubblePrefabYellow.rigidbody.useGravity=true;
        bubblePrefabYellow.rigidbody.isKinematic=false;
    }

    public virtual void setBubblePrefabs_L2 ()
    {
        bubblePrefabRed.rigidbody.useGravity=true;
        bubblePrefabRed.rigidbody.isKinematic=false;
        bubblePrefabGreen.rigidbody.useGravity=true;
        bubblePrefabGreen.rigidbody.isKinematic=false;
        bubblePrefabYellow.rigidbody.useGravity=true;
        bubblePrefabYellow.rigidbody.isKinematic=false;
    }

    public virtual void setBubblePrefabs_L3 ()
    {
        bubblePrefabRed.rigidbody.useGravity=true;
        bubblePrefabRed.rigidbody.isKinematic=false;
        bubblePrefabGreen.rigidbody.useGravity=true;
        bubblePrefabGreen.rigidbody.isKinematic=false;
        bubblePrefabYellow.rigidbody.useGravity=true;
        bubblePrefabYellow.rigidbody.isKinematic=false;
        bubblePrefabBlue.rigidbody.useGravity=true;
        bubblePrefabBlue.rigidbody.isKinematic=false;
    }

    public virtual void generateRandomPrefab_L1 ()
    {
        Rigidbody[] prefabArray = { bubblePrefabRed, bubblePrefabYellow };
        randPrefab = prefabArray[Random.Range(0,2)];
        randPrefab2 = randPrefab;
    }

    public virtual void generateRandomPrefab_L2 ()
    {
        Rigidbody[] prefabArray = { bubblePrefabRed, bubblePrefabGreen, bubblePrefabYellow };
        randPrefab = prefabArray[Random.Range(0,3)];
        randPrefab2 = randPrefab;
    }

    public virtual void generateRandomPrefab_L3 ()
    {
        Rigidbody[] prefabArray = { bubblePrefabRed, bubblePrefabGreen, bubblePrefabYellow, bubblePrefabBlue };
        randPrefab = prefabArray[Random.Range(0,4)];
        randPrefab2 = randPrefab;
    }

    // Shoot the Bubble
    public virtual void Start ()
    {
    }

    public virtual void Update ()
    {
        if (Application.loadedLevel == 1) {
            setBubblePrefabs_L1();
            // GetKeyDown and GetKeyUp are each true only in the frame of the press or the release,
            // so one press gives one preview and one release gives one shot.
            if (Input.GetKeyDown("space")) {
                generateRandomPrefab_L1();
                displayNextBubble();
            }
            if (Input.GetKeyUp("space")) {
                shootBubble();
            }
        } else if (Application.loadedLevel == 2) {
            setBubblePrefabs_L2();
            if (Input.GetKeyDown("space")) {
                generateRandomPrefab_L2();
                displayNextBubble();
            }
            if (Input.GetKeyUp("space")) {
                shootBubble();
            }
        } else if (Application.loadedLevel == 3) {
            setBubblePrefabs_L3();
            if (Input.GetKeyDown("space")) {
                generateRandomPrefab_L3();
                displayNextBubble();
            }
            if (Input.GetKeyUp("space")) {
                shootBubble();
            }
        }


    }

    // Displays the Bubble Ammo
    public virtual void displayNextBubble ()
    {
        // The preview goes to a fixed spot beside the cannon. The prefab was just made dynamic, so
        // this instance is switched back to kinematic to keep it still.
        tempPrefab2 = (Rigidbody) Instantiate(randPrefab2, new Vector3(0.6f, -5.5f, transform.position.z), transform.rotation);
        tempPrefab2.rigidbody.useGravity = false;
        tempPrefab2.rigidbody.isKinematic = true;
    }

    public virtual void shootBubble ()
    {
        // Releasing space without an earlier press in this scene leaves no preview and no colour
        // to fire.
        if (tempPrefab2 == null) {
            return;
        }
        // After this Destroy, tempPrefab2 compares equal to null under Unity's equality, so a
        // later release with no new press fires nothing.
        Destroy(tempPrefab2.gameObject);
        tempPrefab = (Rigidbody) Instantiate(randPrefab, new Vector3(transform.position.x, transform.position.y, 5), transform.rotation);
        // The force is relative to the bubble's rotation, which is copied from the cannon, so the
        // shot leaves along the cannon's aim and gravity then curves its path.
        tempPrefab.AddRelativeForce(Vector3.up * 1000);
        bubbleScript = tempPrefab.gameObject.GetComponent<BubbleController>();
        // The cast truncates toward zero: a cannon at x = -0.7 records indexX 0.
        bubbleScript.indexX = (int) transform.position.x;
        bubbleScript.indexY = (int) transform.position.y;
    }
}
