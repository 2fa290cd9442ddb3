/*
 * A parameterless UnityEvent subclass, marked Serializable so fields of this type are saved.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class CustomEvents : UnityEvent { }
