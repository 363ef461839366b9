/*
 * Spawns penguins on a repeating timer at one of four corner anchors, keeps every live penguin in
 * one list and moves them each physics step. A spawn only happens while m_Spawning is set and the
 * list holds fewer than m_PenguinsMaximum entries. Other scripts flip that flag and call
 * RemovePenguin, FreezePenguins, UnfreezePenguins and PosePenguins to act on the whole list. Each
 * fixed step also feeds the score handler an amount that grows with the number of live penguins.
 * Every entry must carry a PenguinControl, because the per-penguin loops call it with no null
 * check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PenguinSpawner : MonoBehaviour
{
    public GameObject m_PenguinRockHopperPrefab;
    public GameObject m_PenguinMacaroniPrefab;
    public GameObject m_ParentObject;
    public ScoreHandler m_ScoreHandler;
    public float m_Delay = 3.0f;
    public int m_PenguinsMaximum = 20;
    public bool m_Spawning = false;
    public GameObject m_SpawnTopLeft;
    public GameObject m_SpawnTopRight;
    public GameObject m_SpawnBottomLeft;
    public GameObject m_SpawnBottomRight;

    private List<GameObject> m_Penguins;

    void Start()
    {
        // m_Delay is read only here, so changing it later does not change the spawn rate.
        InvokeRepeating("SpawnPenguin", 0, m_Delay);
        m_Penguins = new List<GameObject>();
    }

    void Update()
    {
    }

    void FixedUpdate()
    {
        UpdateMovement(Time.deltaTime);

        if (m_ScoreHandler != null)
        {
            // With 6 penguins, each step passes 6 × 0.16666667 ≈ 1.0 before the handler applies
            // its multiplier.
            m_ScoreHandler.AddScore(0.16666667f * m_Penguins.Count);
        }
    }

    void UpdateMovement(float delta)
    {
        foreach (GameObject penguin in m_Penguins)
        {
            PenguinControl pc = penguin.GetComponent<PenguinControl>();
            pc.UpdateMovement(delta);
        }
    }

    void SpawnPenguin()
    {
        if (m_Penguins.Count >= m_PenguinsMaximum || !m_Spawning)
        {
            return;
        }

        // Pick a random penguin (mostly Rockhoppers, about a quarter Macaronis)
        GameObject penguin = m_PenguinRockHopperPrefab; // Default
        // Random.Range with ints excludes the upper bound, so this picks from 0 to 98, and 25 of
        // those 99 values choose a Macaroni.
        if (Random.Range(0, 99) < 25)
        {
            penguin = m_PenguinMacaroniPrefab;
        }

        Vector3 position = Vector3.zero;
        position.y += 5.0f;

        int cornerIndex = Random.Range(0, 4);

        // The corner array and the animation-name array share one index, so their orders must stay
        // matched.
        GameObject[] corners = { m_SpawnTopLeft, m_SpawnTopRight, m_SpawnBottomLeft, m_SpawnBottomRight };
        string[] animNames = { "Top-Left-Spawn", "Top-Right-Spawn", "Bottom-Left-Spawn", "Bottom-Right-Spawn" };

        // Spawn the penguin in a corner
        GameObject newPenguin = (GameObject)Instantiate(penguin, position, Quaternion.identity);
        GameObject corner = corners[cornerIndex];
        newPenguin.transform.parent = corner.transform;
        m_Penguins.Add(newPenguin);

        newPenguin.animation.Play(animNames[cornerIndex]);

        // EndSpawn later moves the penguin off its corner anchor, once the spawn animation has had
        // time to play.
        StartCoroutine("EndSpawn", newPenguin);
    }

    public IEnumerator EndSpawn(GameObject penguin)
    {
        if (penguin == null)
        {
            yield break;
        }

        yield return new WaitForSeconds(0.8f);

        PenguinControl pc = penguin.GetComponent<PenguinControl>();
        if (pc == null)
        {
            yield break;
        }

        // After 0.8 seconds the penguin is moved under m_ParentObject and only then starts walking
        // and turns with FaceCenter.
        penguin.transform.parent = m_ParentObject.transform;
        pc.WalkAnimation();
        pc.FaceCenter();
    }

    public void RemovePenguin(GameObject penguin)
    {
        if (m_Penguins == null || m_Penguins.Count <= 0)
        {
            return;
        }

        // Removing a penguin that is not in the list does nothing.
        m_Penguins.Remove(penguin);
    }

    public void FreezePenguins()
    {
        foreach (GameObject penguin in m_Penguins)
        {
            PenguinControl pc = penguin.GetComponent<PenguinControl>();
            pc.MovementStop();
            pc.FreezeAnimation();
        }
    }

    public void UnfreezePenguins()
    {
        foreach (GameObject penguin in m_Penguins)
        {
            PenguinControl pc = penguin.GetComponent<PenguinControl>();
            pc.WalkAnimation();
            pc.MovementStart();
        }
    }

    public void PosePenguins()
    {
        foreach (GameObject penguin in m_Penguins)
        {
            PenguinControl pc = penguin.GetComponent<PenguinControl>();
            pc.MovementStop();
            pc.FaceRight();
            pc.PoseAnimation();
        }
    }
}
