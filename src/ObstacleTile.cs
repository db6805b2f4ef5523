/*
 * Runs a pooled obstacle tile that picks a random animation speed and side each time it is
 * enabled. On first player contact it adds a point unless the game is over and plays or triggers
 * the left or right animation according to pattern. The pool trigger spawns more objects and
 * returns the tile to its pool.
 */
using UnityEngine;
using System;

public class ObstacleTile : MonoBehaviour
{
    public PoolType pooltype;
    public obspattern pattern;
    public float Distance;
    public Animator anim;
    public GameObject diamondCollectable;
    public bool DoubleIdle;
    bool isLeft;
    bool isColliding = true;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        // Each reuse draws a speed from 0.5 to 1.75.
        if (anim != null)
            anim.speed = UnityEngine.Random.Range(0.5f, 1.75f);

        diamondCollectable.SetActive(true);
        isColliding = true;
        // A float in [-2, 2) above 0 gives isLeft true about half the time.
        isLeft = UnityEngine.Random.Range(-2f, 2f) > 0;
        setObstacle();
    }

    void setObstacle()
    {
        // Only DoubleIdle tiles facing right fire EnableRight on enable; left ones stay in their
        // default state.
        if (DoubleIdle)
        {
            if (!isLeft)
            {
                if (anim != null)
                    anim.SetTrigger(Constants.EnableRight);
            }
        }
    }

    public float GetDistance()
    {
        return Distance;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == Constants.PlayerTag && isColliding)
        {
            if (PlayerMovement.isgameOver==false)
            {
                UIManager.Instance.IncreaseScore(1);
            }
            // TypePlay jumps straight to the named state, TypeTrigger sets a trigger for the
            // animator's transitions, and None only scores.
            switch (pattern)
            {
                case obspattern.TypePlay:
                    if (isLeft)
                    {
                        anim.Play(Constants.EnableLeft);
                    }
                    else
                    {
                        anim.Play(Constants.EnableRight);
                    }
                    break;
                case obspattern.TypeTrigger:
                    if (isLeft)
                    {
                        anim.SetTrigger(Constants.EnableLeft);
                    }
                    else
                    {
                        anim.SetTrigger(Constants.EnableRight);
                    }
                    break;
                case obspattern.None:

                    break;
            }
            
            // Blocks further scoring until OnEnable resets it on the next reuse.
            isColliding = false;
        }
        else if (other.tag == Constants.pooltrigger)
        {
            PoolManager.Instance.SpawnObjs();
            ObjectPoolManager.Instance.Destroy(pooltype, gameObject);
        }
    }
}
