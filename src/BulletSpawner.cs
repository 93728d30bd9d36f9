using UnityEngine;

/// <summary>
/// Fires pooled bullets from its own position toward the target at random intervals scaled by
/// difficulty.
/// </summary>
public class BulletSpawner : MonoBehaviour // 총알 스포너
{
    public Transform target; // 쏘고자 하는 대상(플레이어)

    /// <summary>
    /// Difficulty multiplier on both interval bounds; 1 keeps the base range for Normal.
    /// </summary>
    float dif = 1;
    float spawnRateMin = 0.2f; // 최소, 최대 생성 주기
    float spawnRateMax = 3f;
    private float spawnRate; // 현재 생성 주기
    private float timeAfterSpawn; // 마지막 생성 이후 지난 시간

    private void Start()
    {
        switch (UIManager.Difficulty)
        {
            case "Easy":
                dif = 1.2f;
                break;
            case "Hard":
                dif = 0.8f;
                break;
            case "Extreme":
                dif = 0.6f;
                break;
        }

        // 최소, 최대 주기에 난이도 별 기울기 곱하여 난이도 조절
        spawnRateMin *= dif;
        // Example: Extreme gives 0.2*0.6=0.12s to 3*0.6=1.8s; Easy gives 0.24s to 3.6s.
        spawnRateMax *= dif;

        // 지난 후 시간, 주기 설정
        timeAfterSpawn = 0f;
        spawnRate = Random.Range(spawnRateMin, spawnRateMax);
    }

    void Update()
    {
        if (!GameManager.Instance.isGameOver)
        {
            // 타겟을 응시함
            transform.LookAt(target);

            // 시간 업데이트 후
            // 시간이 생성 주기와 같이지거나 커지면
            timeAfterSpawn += Time.deltaTime;
            if (timeAfterSpawn >= spawnRate)
            {
                // 생성 주기 재설정
                spawnRate = Random.Range(spawnRateMin, spawnRateMax);

                // 마지막 생성 후 시간 초기화
                timeAfterSpawn = 0;

                // "Bullet" 이름을 가진 오브젝트를 현재 위치에 생성
                Bullet bullet = ObjectPooling.GetObject();
                // The parent is set before position and rotation so that shoot() can reset the
                // local rotation against the spawner's orientation.
                bullet.transform.SetParent(transform);
                bullet.transform.position = transform.position;
                bullet.transform.rotation = transform.rotation;
                bullet.shoot();
            }
        }
    }
}
