/*
 * Subclass of ThirdPersonController that adds no members of its own.
 */
using UnityEngine;

public class myThirdPersonController : ThirdPersonController
{

}
