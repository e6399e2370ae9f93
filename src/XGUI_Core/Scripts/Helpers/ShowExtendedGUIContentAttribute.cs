using System;
using UnityEngine;

/// <summary>
/// Marker with no data; a field takes it at most once.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
public sealed class ShowExtendedGUIContentAttribute : PropertyAttribute {}
