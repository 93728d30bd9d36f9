using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queue-based bullet pool; it starts with 30 inactive bullets under this object and grows when the
/// queue is empty.
/// </summary>
public class ObjectPooling : MonoBehaviour
{
    public static ObjectPooling Instance;

    Queue<Bullet> poolingObjectQueue = new Queue<Bullet>();
    [SerializeField]
    private GameObject poolingObjectPrefab;

    private void Awake()
    {
        Instance = this;
        Initialize(30);
    }

    void Initialize(int initCount)
    {
        for (int i = 0; i < initCount; i++)
        {
            poolingObjectQueue.Enqueue(CreateNewObject());
        }
    }

    Bullet CreateNewObject()
    {
        // The prefab must carry a Bullet component.
        var newObj = Instantiate(poolingObjectPrefab).GetComponent<Bullet>();
        newObj.gameObject.SetActive(false);
        newObj.transform.SetParent(transform);
        return newObj;
    }

    /// <summary>
    /// An empty queue creates a new bullet instead of failing, so the pool size has no upper bound.
    /// </summary>
    public static Bullet GetObject() // 일단 다른 스트립트에서 불러오 수 있도록 static으로
    {
        if (Instance.poolingObjectQueue.Count > 0) // 오브젝트 풀 큐에 Count(개수)가 0보다 크면
        {
            var obj = Instance.poolingObjectQueue.Dequeue(); // var은 왠만하면 쓰지말라고 하는 거 같은데 당장 아는 방법이 딱 이거밖에 없음;;
            // obj의 부모관계를 제거
            obj.transform.SetParent(null);
            // 오브젝트가 활성화 되었다는 게임오브젝트 activeSelf 함수를 true로 변경
            obj.gameObject.SetActive(true);
            return obj;
        }
        else
        {
            var newObj = Instance.CreateNewObject();
            newObj.gameObject.SetActive(true);
            newObj.transform.SetParent(null);
            return newObj;
        }
    }

    /// <summary>
    /// The caller must not return the same bullet twice, because the queue has no duplicate check
    /// and would hand it out twice.
    /// </summary>
    public static void ReturnObject(Bullet obj)
    {
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(Instance.transform);
        Instance.poolingObjectQueue.Enqueue(obj);
    }
}
