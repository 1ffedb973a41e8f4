/*
 * Holds an editable lookAtPoint vector; its Start and Update do nothing.
 */
using UnityEngine;

public class ESample : MonoBehaviour
{

    public Vector3 lookAtPoint = Vector3.zero;

    void Start()
    {

    }

    void Update()
    {

    }
}
