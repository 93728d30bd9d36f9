using UnityEngine;

/// <summary>
/// Sets the rigidbody velocity straight from the axis input each frame, so movement has no inertia.
/// </summary>
public class PlayerController : MonoBehaviour // 플레이어 캐릭터 움직임
{
    public float speed = 8f;
    private Rigidbody playerRigidbody;

    private void Start()
    {
        // 이동에 사용할 리지드바디 컴포넌트 가져오기
        playerRigidbody = GetComponent<Rigidbody>();
        // Easy and Normal keep the inspector speed; Hard is 7 and Extreme is 5.
        if (UIManager.Difficulty.Equals("Hard"))
        {
            speed = 7f;
        }
        else if (UIManager.Difficulty.Equals("Extreme"))
        {
            speed = 5f;
        }
        // 가속을 붙이고 싶으면 speed 변수에 += (누적) 시키면 된다.
    }

    void Update()
    {
        Move();
    }

    void Move()
    {
        // 상하좌우 입력을 감지해 리지드바디의 속도 변경
        float horizontalInput = Input.GetAxis("Horizontal");
        float verticalInput = Input.GetAxis("Vertical");

        // x축 속도와 y축 속도에 대입할 값
        // 아하 각각의 축에 대한 값을 저장해서 x축에 다가 horizontal에 값을 대입하고,
        // y축에는 vertical에 대한 값을 대입해서 Vector3.으로 만든 거구나(내 추측)
        float xSpeed = horizontalInput * speed;
        float zSpeed = verticalInput * speed;

        // Vector3 속도 = new Vector3(x축 속도, y축 속도)
        // playerRigidbody.velocity = 속도;
        Vector3 velocity = new Vector3(xSpeed, 0f, zSpeed);
        // Y velocity is forced to 0, so gravity never builds up vertical speed on the player.
        playerRigidbody.velocity = velocity;
    }

    public void Die()
    {
        gameObject.SetActive(false);
        // Deactivating first means the player stops moving before the record is saved.
        FindObjectOfType<GameManager>().EndGame();
    }
}
