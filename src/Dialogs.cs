/*
 * Attaches one editable dialog string to a GameObject.
 */
using UnityEngine;

public class Dialogs : MonoBehaviour
{
    public string dialog;
}
