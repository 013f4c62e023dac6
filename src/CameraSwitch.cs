/*
 * Cycles through scene objects one at a time, activating only the chosen one and showing its name
 * in a UI label.
 */
using UnityEngine;
using UnityEngine.UI;
public class CameraSwitch : MonoBehaviour {
  public GameObject[] objects;
  int currentActiveObject = 0;
  public Text text;
  // Use this for initialization
  void OnEnable() {
    text.text = objects[currentActiveObject].name;
  }

  public void NextCamera() {
    // Wraps past the end: with 3 objects, index 2 becomes 0.
    int newIndex = (currentActiveObject + 1 >= objects.Length) ? 0 : currentActiveObject + 1;
    for (int i = 0; i < objects.Length; i++) {
      objects[i].SetActive(i == newIndex);
    }
    currentActiveObject = newIndex;
    text.text = objects[currentActiveObject].name;
  }
}
