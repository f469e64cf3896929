/*
 * Pool of bullets: addBullet registers one, and getBullet hands back the first that is not active
 * and enabled, or null when every registered bullet is in use.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletStash : MonoBehaviour
{

    public static BulletStash instance;
    List<Bullet> bulletStash;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        bulletStash = new List<Bullet>();
    }

    public void addBullet(Bullet newBullet)
    {
        bulletStash.Add(newBullet);
    }

    public Bullet getBullet()
    {
        return bulletStash.Find(b => !(b.isActiveAndEnabled));
    }
}
