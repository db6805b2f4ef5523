/*
 * Drives one pooled obstacle row whose behaviour is chosen from the player's current score each
 * time it is enabled from the pool. OnEnable shuffles colours across the child boxes, resets them
 * and the cube, picks an obstacletype from the score bands and starts most patterns at once.
 * Patterns 03 and 04 instead start when the player enters the trigger. Player contact also stops
 * patterns 05/06 and raises the cube for pattern07, while the pool trigger spawns more rows and
 * returns this one. OnDisable undoes the per-spawn changes so the next reuse starts clean.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;

public class ObstaclePattern : MonoBehaviour
{
    public PoolType pooltype;
    public Animator animator;
    public GameObject[] childbox;
    /// <summary>
    /// Copy of childbox used only for shuffling, so the inspector order in childbox stays unchanged
    /// for the pattern code that indexes it.
    /// </summary>
    GameObject[] ChildBoxList;
    public GameObject diamondCollectable;
    public enum obstacletype
    {
        pattern01,
        pattern02,
        pattern03,
        pattern04,
        pattern05,
        pattern06,
        pattern07,
    }
    public static bool isMovingUp;

    public GameObject cube;
    bool isColliding = true;
    int randomBox;
    string currentbool;
    string currentTrigger;
    /// <summary>
    /// Pattern05 draws from indices 6–8 of this array and pattern06 from indices 0–5.
    /// </summary>
    string[] randomtrigger = { "0001", "0002", "0003", "0004", "0005", "0006", "0007", "0008", "0009" };
    obstacletype type;
    Vector3 start;
    Vector3 end;
    /// <summary>
    /// Local position the cube is returned to on every enable, before pattern07 may move it onto a
    /// box.
    /// </summary>
    Vector3 defaultCubePos = new Vector3(0f, -4f, 0f);

    /// <summary>
    /// Score band upper limits; each band from the previous limit (exclusive) to this one
    /// (inclusive) selects the matching pattern.
    /// </summary>
    float level01 = 125;
    float level02 = 150;
    float level03 = 175;
    float level04 = 200;
    float level05 = 225;
    float level06 = 250;
    float level07 = 275;

    public int ObstacleID;

    UIManager uimanager;
    float  score;

    void Start()
    {
        animator = GetComponent<Animator>();
    }
    private void OnEnable()
    {
        uimanager = FindObjectOfType<UIManager>();
       ColorLerping colorLerping = FindObjectOfType<ColorLerping>();

        ChildBoxList = new GameObject[childbox.Length];
        for (int i = 0; i < childbox.Length; i++)
        {
            ChildBoxList[i] = childbox[i];
        }
        // Swaps each slot with a random slot at or after it, then colours the box now in slot i
        // with colour i, so colours land on boxes in random order. ObstacleID ends as the last
        // index.
        for (int i = 0; i < ChildBoxList.Length; i++)
        {
            var tempBox = ChildBoxList[i];
            int randomindex = UnityEngine.Random.Range(i, ChildBoxList.Length);
            ChildBoxList[i] = ChildBoxList[randomindex];
            ChildBoxList[i].GetComponent<MeshRenderer>().material.color = colorLerping.GetColorforObstacle(i);
            
            ObstacleID = i;

            ChildBoxList[randomindex] = tempBox;
        }   
            for (int j = 0; j < childbox.Length; j++)
            {
                childbox[j].SetActive(true);
            }
            // Restore every box and the cube before a pattern hides or moves any of them.
            cube.transform.localPosition=defaultCubePos;
            isColliding = true;

        // Endless mode bands on the overall score, other modes on the level score.
        if(GameManager.GameType==Constants.EndlessGame)
        {
            score=uimanager.GetScore();
        }else
        {
            score=uimanager.GetLevelScore();
        }


            // Example: score 160 is above 150 and at most 175, so pattern03.
            if (score <= level01)
            {
                type = obstacletype.pattern01;
            }
            else if (score > level01 && score <= level02)
            {
                type = obstacletype.pattern02;
            }
            else if (score > level02 && score <= level03)
            {
                type = obstacletype.pattern03;
            }
            else if (score > level03 && score <= level04)
            {
                type = obstacletype.pattern04;
            }
            else if (score > level04 && score <= level05)
            {
                type = obstacletype.pattern05;
            }
            else if (score > level05 && score <= level06)
            {
                type = obstacletype.pattern06;
            }
            else if (score > level06 && score <= level07)
            {
                type = obstacletype.pattern07;
            }
            else if (score > level07)
            {
                // The int overload excludes 6, so past 275 this picks one of pattern01 through
                // pattern06.
                type = (obstacletype)UnityEngine.Random.Range(0, 6);
            }

            // The diamond is shown only when the score is a multiple of 3; OnDisable hides it
            // again.
            if (score % 3 == 0)
            {
                diamondCollectable.SetActive(true);
            }

            // Patterns 03 and 04 are left out here and start from OnTriggerEnter.
            if (type == obstacletype.pattern01 || type == obstacletype.pattern02 || type == obstacletype.pattern05 || type == obstacletype.pattern06 || type == obstacletype.pattern07)
            {
                Startpatterntype();
            }

            
       }


    void OnTriggerEnter(Collider other)
    {
        // isColliding limits this to the first player contact per activation.
        if (other.tag == Constants.PlayerTag && isColliding)
        {
            if (type == obstacletype.pattern05 || type == obstacletype.pattern06)
            {
                StartCoroutine(Stoppatterntype());
            }
            if (type == obstacletype.pattern03 || type == obstacletype.pattern04)
            {
                Startpatterntype();
            }
            if (PlayerMovement.isgameOver==false)
            {
                UIManager.Instance.IncreaseScore(1);
            }
            
            if(type== obstacletype.pattern07)
            {
                StartCoroutine("CubeLerping");
            }
           
            isColliding = false;
        }
        else if (other.tag == Constants.pooltrigger)
        {
            PoolManager.Instance.SpawnObjs();
            ObjectPoolManager.Instance.Destroy(pooltype, gameObject);
        }
    }
    void Startpatterntype()
    {
        int random = 0;
        int random2 = 0;
        switch (type)
        {
            case obstacletype.pattern01:

                // One index from the lower half and one from the upper half; with 6 boxes, 0–2 and
                // 3–5.
                random = UnityEngine.Random.Range(0, childbox.Length / 2);
                random2 = UnityEngine.Random.Range(childbox.Length / 2, childbox.Length);

                animator.SetTrigger("Ptn01_Idle");
                break;
            case obstacletype.pattern02:

                random = UnityEngine.Random.Range(0, childbox.Length);
                animator.SetTrigger("Ptn01_Idle");
                break;
            case obstacletype.pattern03:
                random = UnityEngine.Random.Range(0, childbox.Length / 2);
                random2 = UnityEngine.Random.Range(childbox.Length / 2, childbox.Length);

                // Hides one box in each half, opening two gaps.
                childbox[random].SetActive(false);
                childbox[random2].SetActive(false);
                animator.SetBool("forwardbool", true);
                animator.SetTrigger("Ptn02_Idle");
                break;

            case obstacletype.pattern04:

                random = UnityEngine.Random.Range(0, childbox.Length);
                childbox[random].SetActive(false);
                animator.SetBool("forwardbool", true);
                animator.SetTrigger("Ptn02_Idle");
                break;

            case obstacletype.pattern05:
                currentTrigger =randomtrigger[UnityEngine.Random.Range(6,9)];
                animator.SetTrigger(currentTrigger);
                animator.SetBool("doubleBool", true);
                animator.SetBool("stopbool", true);
                break;

            case obstacletype.pattern06:
                currentTrigger = randomtrigger[UnityEngine.Random.Range(0, 6)];
                animator.SetTrigger(currentTrigger);
                animator.SetBool("forwardbool", true);
                animator.SetBool("stopbool", true);
                break;

            case obstacletype.pattern07:

                random = UnityEngine.Random.Range(0, childbox.Length);
                animator.SetTrigger("Ptn01_Idle");
                
                // Puts the cube at the chosen box's x and z at world height 0, with a target 2
                // units higher, and hides that box so the cube takes its place.
                cube.transform.position = childbox[random].transform.position;
          
                start = new Vector3(childbox[random].transform.position.x, 0f, childbox[random].transform.position.z);
                cube.transform.position = start;
                end =new Vector3( start.x, start.y + 2f, start.z);

                childbox[random].SetActive(false);
                break;
        }
    }
    IEnumerator CubeLerping()
    {
        yield return new WaitForSeconds(0.1f);
        
        float timeToStart = Time.time;
        float height = 0;

        // Lerp factor doubles elapsed time, so the cube covers 0 to 2 in 0.5 s; the loop ends once
        // height passes 1.9, about 0.475 s after the 0.1 s delay.
        while (height < end.y-.1f)
        {
            height = Mathf.Lerp(start.y, end.y, (Time.time - timeToStart) * 2f);
            cube.transform.position = new Vector3(start.x, height, start.z);
            yield return null;
        }
        
    }

    IEnumerator Stoppatterntype()
    {
        // After 0.1 s clears stopbool, which Startpatterntype set for patterns 05 and 06.
        switch (type)
        {
            case obstacletype.pattern05:
                yield return new WaitForSeconds(0.1f);
                animator.SetBool("stopbool", false);
                break;
            case obstacletype.pattern06:
                yield return new WaitForSeconds(0.1f);
                animator.SetBool("stopbool", false);
                break;
        }
    }
    
    /// <summary>
    /// Resets children, diamond, collision flag and animator so the pooled object can be reused.
    /// </summary>
    private void OnDisable()
    {
        for (int i = 0; i < childbox.Length; i++)
        {
            childbox[i].SetActive(true);
        }
        diamondCollectable.SetActive(false);
        isColliding = true;
        animator.SetBool("forwardbool", false);
        animator.SetTrigger("Reset");
    }
    void resettile()
   {
        for (int i = 0; i < childbox.Length; i++)
        {
            childbox[i].SetActive(true);
        }
}
}
