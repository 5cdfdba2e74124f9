/*
 * Empty behaviour with no fields or methods; attaching it adds no logic.
 */
using UnityEngine;

public class ItemController : MonoBehaviour {


}
