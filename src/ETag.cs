using UnityEngine;

[ExecuteInEditMode]
public class ETag : MonoBehaviour
{
    public ETagType etag;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
    }
}
