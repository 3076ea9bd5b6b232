/*
 * Plays a one-shot particle effect for a Node. Play recolors the effect, removes the node's object
 * unless the game is over, and starts the system. Update then waits for the system to stop and
 * calls the node back once.
 */
using UnityEngine;

public class particleSystemTest : MonoBehaviour
{
    Transform particleT;
    Node node;
    bool isGameOver;
    bool isPlay;

    public void Play(Node _node,bool _isgameover = false)
    {
        isGameOver = _isgameover;
        node = _node;
        renderer.sharedMaterial = Resources.Load(_node.colorType + "_gai") as Material;
        // Sets render queue 3051 on the shared materials of this object and its children, which
        // changes every renderer that uses those materials.
        renderer.sharedMaterial.renderQueue = 3051;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).renderer.sharedMaterial.renderQueue = 3051;
        }
        isPlay = true;

        if (isGameOver)
        {
        }
        else
        {
            Destroy(_node.node);
        }
        particleSystem.Play();
    }

    void Update()
    {
        if (isPlay)
        {
            if (particleSystem.isStopped)
            {
                isPlay = false;
                if (isGameOver)
                {
                    node.explosionGameOver();
                }
                else
                {
                    node.ParticalAnimationEnd();
                }
            }
        }
    }
}
