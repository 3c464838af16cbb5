using System;
using System.Collections;
using UnityEngine;

public partial class LogicQuizCube
{
    /// <summary>
    /// Builds the cube tables, rates each example by how many places it changes (its characters
    /// other than "."), orders the ratings from easiest up, and shows the empty layout.
    /// </summary>
    public virtual void CubeStart()
    {
        this.mainTemporary = GameObject.Find("/Main Service/Temporary");
        this.CreateCubeTable();
        this.examplesDifficulty = new int[this.examples.Length];
        this.difficultyCount = new int[this.examples[0].Length + 1];
        for (int i = 0; i < this.examples.Length; i++)
        {
            this.examplesDifficulty[i] = this.examples[i].Replace(".", string.Empty).Length;
            this.difficultyCount[this.examplesDifficulty[i]]++;
        }
        this.difficultyOrder = new int[0];
        // Rating 0 is the empty layout, which is never asked.
        for (int d = 1; d < this.difficultyCount.Length; d++)
            if (this.difficultyCount[d] > 0)
                this.difficultyOrder = kUtils.ArrayConcat(this.difficultyOrder, new int[] { d });
        StartCoroutine(this.StartGame(0));
    }

    /// <summary>
    /// Reads the current setup: place i names the table cube nearest to references[i]; "1" adds
    /// extra cubes around it, "0" hides it. Every table cube not hidden is shown.
    /// </summary>
    public virtual void GetCubeNames()
    {
        this.cubeNamesToAdd = new string[0];
        this.cubeNamesToHide = new string[0];
        this.cubeNamesToShow = new string[0];
        for (int i = 0; i < this.setup.Length && i < this.references.Length; i++)
        {
            if (this.setup[i] == '.' || this.references[i] == null)
                continue;
            string nearest = null;
            float nearestDistance = float.PositiveInfinity;
            foreach (object key in this.cubeTable.Keys)
            {
                float distance = Vector3.Distance((Vector3)this.cubePositionsTable[key], this.references[i].transform.position);
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearest = (string)key;
                }
            }
            if (nearest == null)
                continue;
            if (this.setup[i] == '1')
                this.cubeNamesToAdd = kUtils.ArrayConcat(this.cubeNamesToAdd, new string[] { nearest });
            else if (this.setup[i] == '0')
                this.cubeNamesToHide = kUtils.ArrayConcat(this.cubeNamesToHide, new string[] { nearest });
        }
        foreach (object key in this.cubeTable.Keys)
            if (Array.IndexOf(this.cubeNamesToHide, (string)key) < 0)
                this.cubeNamesToShow = kUtils.ArrayConcat(this.cubeNamesToShow, new string[] { (string)key });
    }
}
