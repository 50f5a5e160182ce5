/*
 * Plain bullet that resets its move timer and starts a pool-return countdown each time it is
 * enabled. FixedUpdate moves only x toward targetPos. ColorSet shows one child of colors and hides
 * the rest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

// 普通子弹的脚本
public class Bullet : MonoBehaviour {

    public GameObject[] colors;

    private float moveTimer;

    public Vector3 targetPos;

    public float lifetime = 2f;

    private float movePeriod = 0.1f;
    [Header("移动速度")]
    public float MoveSpeed = 1f;
    private float speed = 30f;

    private void OnEnable() {
        moveTimer = 0;
        StartCoroutine(DestroySelf());
    }

    private void Start() {
    }

    void Update() {
    }

    private void FixedUpdate() {
        Vector3 position = transform.position;
        moveTimer += Time.deltaTime;
        // The clamped fraction applies to the remaining gap. For example, at x 0 with a target of
        // 10 and a fraction of 0.2, the bullet moves to 2. Once 0.1 s has passed, it sits exactly
        // on targetPos.x.
        position.x = transform.position.x + (targetPos.x - transform.position.x) * Mathf.Clamp01(moveTimer/movePeriod);
        transform.position = position; 
    }

    public void StartTweenMove(Vector3 targetPos) {
    }

    IEnumerator BulletTweenMove(Vector3 targetPos) {

        Vector3 newPos = transform.position;
        Vector3 startPos = transform.position;
        Vector3 endPos = targetPos;

        // The period is distance over MoveSpeed, so 4 units at speed 1 take 4 s. A zero distance
        // skips the loop.
        float movePeriod = (endPos - startPos).magnitude / MoveSpeed;
        float moveTimer = 0.0f;

        while (moveTimer < movePeriod) {

            moveTimer += Time.deltaTime;
            // Clamping makes the last step land exactly on endPos.x.
            moveTimer = Mathf.Min(moveTimer, movePeriod);

            newPos.x = Mathf.Lerp(startPos.x, endPos.x, moveTimer/movePeriod);

            transform.position = newPos;
            yield return null;
        }
    }

    IEnumerator DestroySelf() {
        yield return new WaitForSeconds(lifetime);
        GetComponent<PoolObject>().Return();
    }

    /// <summary>
    /// An index outside the array hides every child.
    /// </summary>
    public void ColorSet(int index = 0) {
        for (int i = 0; i < colors.Length; i++) {
            if (i == index) {
                colors[i].SetActive(true);
            }
            else {
                colors[i].SetActive(false);
            }
        }
    }
}
