/*
 * Ends the game when it touches the player, and destroys itself when the player raises the
 * clear-screen event, which it listens to only while enabled.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{

    bool isTrigger;
    void Start()
    {

    }

    void OnEnable()
    {
        Player.Instance.ClearScreenEvent += DestorySelf;
    }


    void OnDisable()
    {
        Player.Instance.ClearScreenEvent -= DestorySelf;
    }


    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (isTrigger)
        {
            return;
        }
        if (other.gameObject.layer == Layer.player)
        {
            // Set before the invincibility check, so only the first player contact counts, even if
            // that contact did nothing.
            isTrigger = true;
            if (Player.Instance.InvincibleState || !SceneManager.Instance.isPlaying)
            {
                return;
            }
            SoundSys.Instance.PlaySoundByType(SoundType.die, 1f, 1, 0);
            SceneControl.Instance.GameOver();
        }
    }

    void DestorySelf()
    {
        Destroy(gameObject);
    }
}
