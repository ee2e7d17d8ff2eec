using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BubbleController : MonoBehaviour
{
    public int indexX;
    public int indexY;
    public Material blackBubble;

    public virtual void Start ()
    {
    }

    public virtual void Update ()
    {
        // Change material if bubble reach a threshold level
        if (transform.parent != null) {
            // Only bubbles parented under the swarm count; a fired bubble still in flight has no
            // parent and is skipped by the outer check, so it cannot end the game by falling low.
            if (transform.position.y <= -3.5f && transform.parent.tag == "bubbleswarm") {
                renderer.material = blackBubble;
                GameOver();
            }
        }
    }

    public virtual void OnCollisionEnter ( Collision collision  )
    {
        // Collide Bubbles of Same Color
        if (collision.gameObject.tag == gameObject.tag) {
            // The bubble is attached before matching, so a same-colour hit always joins the swarm
            // even when fewer than three match.
            AddBubbleToSwarm();

            // Destroying Bubble of the Same Color
            var colliders = Physics.OverlapSphere(transform.position, 0.5f);
            // OverlapSphere includes this bubble's own collider, so the count covers the fired
            // bubble plus its neighbours within 0.5 units.
            var matches = new List<Collider>();
            // Both bubbles of a contact run this; one already grey was scored by the other's run.
            var unscored = 0;
            for (var i = 0; i < colliders.Length; i++) {
                if (colliders[i].gameObject.tag == gameObject.tag) {
                    matches.Add(colliders[i]);
                    if (colliders[i].renderer.material.color != Color.grey) {
                        unscored++;
                    }
                }
            }
            // More than two means at least three same-colour colliders, this bubble included.
            if (matches.Count > 2) {
                foreach (Collider f in  matches) {
                    renderer.material.color = Color.grey;
                    f.renderer.material.color = Color.grey;
                    // Both destroys are delayed by one second so the grey colour is visible first;
                    // calling Destroy on this object once per match is repeated harmlessly.
                    Destroy(gameObject, 1);
                    Destroy(f.gameObject, 1);
                }
                // Score
                BubblesGenerator.score += unscored;
            }

        // Stick the Bubbles to the Bubbles Swarm if it is not of the same color
        } else if (collision.gameObject.tag != gameObject.tag && collision.gameObject.tag != "cannon" && collision.gameObject.tag != "floor" && collision.gameObject.tag != "leftwall" && collision.gameObject.tag != "rightwall") {
            AddBubbleToSwarm();

        // Implement wall collision
        } else if (collision.gameObject.tag == "leftwall") {
            // The push is relative to the bubble's own rotation, which it inherits from the cannon
            // at firing.
            gameObject.rigidbody.AddRelativeForce(Vector3.right * 1000);

        } else if (collision.gameObject.tag == "rightwall") {
            gameObject.rigidbody.AddRelativeForce(Vector3.left * 1000);
        }
    }

    public virtual void AddBubbleToSwarm ()
    {
        gameObject.rigidbody.useGravity = false;
        gameObject.rigidbody.isKinematic = true;
        // Parenting to the swarm makes the bubble sink with it when moveDown translates the swarm.
        gameObject.transform.parent = GameObject.FindGameObjectWithTag("bubbleswarm").transform;
    }

    public virtual void GameOver ()
    {
        // Every bubble over the line calls this in the same frame; only the first saves the score.
        if (Application.isLoadingLevel) {
            return;
        }
        // saveScore is static, so it reads the static score and names rather than any component
        // instance.
        BubblesGenerator.saveScore();
        Application.LoadLevel(0);
    }
}
