using UnityEngine;

public class DestroyPanelAtStart : MonoBehaviour
{
    public GameObject ui;
    // Start is called before the first frame update
    void Start()
    {
        if (ui != null)
        {
            DestroyImmediate(ui);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
