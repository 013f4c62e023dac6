using UnityEngine;
using UnityEngine.UI;
namespace UnitySampleAssets.CrossPlatformInput {
  /// <summary>
  /// Scrollbar value 0..1 is mapped to the axis as -1..1, so 0 gives -1, 0.5 gives 0 and 1 gives 1.
  /// </summary>
  public class InputAxisScrollbar : Scrollbar {
    public string axis; // The name of the input axis to control with this scrollbar.


    protected override void OnEnable() {
      base.OnEnable();
      // when the scrollbar changes, the handler method will report the changed value to the input system
      onValueChanged.AddListener(HandleInput);
    }


    protected override void OnDisable() {
      base.OnDisable();
      onValueChanged.RemoveListener(HandleInput);
    }


    // this is the callback for when the scrollbar value is changed.
    private void HandleInput(float arg0) {
      // and we just set that axis on the cross platform input, overriding it whenever this scrollbar is used
      CrossPlatformInputManager.SetAxis(axis, (value * 2f) - 1);
    }
  }
}
