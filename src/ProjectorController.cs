/*
 * Enables this object's Projector only while the Player-tagged object is within 100 units, since a
 * squared distance of 10000 is 100 squared.
 */
using UnityEngine;

public class ProjectorController : MonoBehaviour
{
    private GameObject player;

    private Projector _currentProjector;

    void Start()
    {
        _currentProjector = GetComponent<Projector>();
    }

    void FixedUpdate ()
    {
        // Searches each physics step until a player is found, then keeps that reference.
        if (!player)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        } else {
            _currentProjector.enabled = (transform.position - player.transform.position).sqrMagnitude <= 10000;
        }
    }
}
