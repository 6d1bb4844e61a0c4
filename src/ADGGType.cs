/*
 * Deactivates its GameObject 0.01 s after each enable whenever ADManager._instance.ggtype is 0, so
 * the check runs again on every re-enable.
 */
using UnityEngine;

public class ADGGType : MonoBehaviour
{
    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {

    }
    private void OnEnable()
    {
        Invoke("iv", 0.01f);
    }

    void iv()
    {
        if (ADManager._instance.ggtype == 0)
        {
           gameObject.SetActive(false);
        }
    }
}
