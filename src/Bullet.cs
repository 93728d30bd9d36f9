using UnityEngine;

/// <summary>
/// Pooled bullet: on collision with the player it ends the game, and it returns itself to the pool
/// 3 seconds after being shot or as soon as the game is over.
/// </summary>
public class Bullet : MonoBehaviour
{
    public float speed = 8f;
    public Transform player;

    private Rigidbody bulletRigidbody; // 생성된 총알의 리지드바디
    private Vector3 dir; // 방향

    private void Start()
    {
        // "Normal" and any other value keep the inspector speed, so only the listed difficulties
        // override it.
        switch (UIManager.Difficulty)
        {
            case "Easy":
                speed = 5;
                break;
            case "Hard":
                speed = 10;
                break;
            case "Extreme":
                speed = 10;
                break;
        }

        // 스폰된 총알에 대한 컴포넌트 가져오기
        bulletRigidbody = GetComponent<Rigidbody>();

        player = FindObjectOfType<PlayerController>().transform;

        // 생성된 총알의 리지드바디에 이동 애니메이션을 적용합니다.
        bulletRigidbody.velocity = transform.forward * speed;
    }

    public void shoot()
    {
        // Resets local rotation before reading forward; BulletSpawner sets the world rotation
        // while the bullet is parented to the spawner, so identity here makes forward match the
        // spawner's facing.
        transform.localRotation = Quaternion.identity;

        // x, y, z = 0일 때로 로테이션 값 초기화

        // 생성된 총알의 컴포넌트에 리지드바디를 가져옵니다.
        bulletRigidbody = GetComponent<Rigidbody>();

        // 생성된 총알에 forward의 speed배 만큼의 velocity 값을 삽입함으로써 총알에 힘을 가합니다.
        bulletRigidbody.velocity = transform.forward * speed;

        // Detaching after velocity is set keeps a rotating spawner from dragging the bullet along.
        transform.SetParent(null);

        // 3초 뒤 파괴 함수 실행
        Invoke("Destroy", 3f);
    }

    void Destroy()
    {
        // ObjectPooling.ReturnObject 함수를 이용
        ObjectPooling.ReturnObject(this);
    }

    void OnTriggerEnter(Collider other) // 트리거 충돌 시 충돌한 상대방의 Collider를 전달받는 메서드
    {
        // 트리거 충돌한 상대방의 태그가 "Player" 일때
        if (other.tag == "Player")
        {
            PlayerController player = other.GetComponent<PlayerController>();

            // only when player using PlayerController,
            if (player != null)
                // call its Die method
                player.Die();
        }

    }

    private void Update()
    {
        // Runs every frame while game over, so an active bullet returns itself and cancels its
        // pending 3-second return, which would otherwise enqueue it a second time.
        if (GameManager.Instance.isGameOver)
        {
            CancelInvoke("Destroy");
            ObjectPooling.ReturnObject(this);
        }
    }
}
