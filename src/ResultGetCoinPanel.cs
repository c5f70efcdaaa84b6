/*
 * A ResultPanel with only empty Start and Update added.
 */
using UnityEngine;

public class ResultGetCoinPanel : ResultPanel
{
    void Start()
    {
    }

    void Update()
    {
    }
}
