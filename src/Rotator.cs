/*
 * Spins this object about the y axis while the game runs, only on Hard at 60 or Extreme at 90
 * degrees per second. Restart calls RotateJudge again because the loop ends at game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rotator : MonoBehaviour // 맵 회전하게 하는 거
{
    private float rotationSpeed = 60.0f;
    private void Start()
    {
        RotateJudge();
    }
    public void RotateJudge()
    {
        if (UIManager.Difficulty.Equals("Hard"))
        {
            rotationSpeed = 60f;
            StartCoroutine("Rotate");
        }
        else if (UIManager.Difficulty.Equals("Extreme"))
        {
            rotationSpeed = 90f;
            StartCoroutine("Rotate");
        }
    }

    IEnumerator Rotate()
    {
        while (!GameManager.Instance.isGameOver)
        {
            // Scaling by deltaTime keeps the speed in degrees per second.
            transform.Rotate(0, rotationSpeed * Time.deltaTime, 0);
            yield return new WaitForFixedUpdate();
        }
    }
}
