/*
 * Tracks an enemy's hp on its health bar, filling the bar at Start and destroying the enemy once
 * hp falls to zero or below.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public float hp;
    public HPBar hpBar;

    void Start()
    {
        hpBar.SetMaxHealth(hp);
    }

    public void TakeDamage(float damage)
    {
        hp -= damage;
        hpBar.SetHealth(hp);
        if (hp <= 0)
        {
            Destroy(gameObject);
        }
    }
}
