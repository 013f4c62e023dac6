using UnityEngine;
public class Test : MonoBehaviour {

  public GameObject ballObject;
  // Use this for initialization
  void Start() {
    // RectTransform position is in world space; ballObject must have a RectTransform, or this
    // throws.
    float positionX = ballObject.GetComponent<RectTransform>().position.x;

    Debug.Log("Position ----->" + positionX);
  }

  // Update is called once per frame
  void Update() {

  }
}
