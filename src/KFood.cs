using UnityEngine;

public class KFood : KBase
{
    // Use this for initialization
    void Start () {
    }
}
