/*
 * Keeps this object active only where GameConstants.IsIPhoneX returns true.
 */
using UnityEngine;

public class iPhoneXEnabler : MonoBehaviour {

    void Start () {
        this.gameObject.SetActive(GameConstants.IsIPhoneX());
    }

}
