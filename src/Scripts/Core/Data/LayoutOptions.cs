/*
 * Shared, prebuilt GUILayout option arrays that IMGUI layout calls can pass instead of allocating
 * new arrays on every GUI pass. The fixed sizes go through TempGUIFixer.GetSize before they become
 * width or height limits.
 */
using UnityEngine;

public static class LayoutOptions
{
    /// <summary>
    /// An empty array for layout calls that take options but need none; Message.Draw passes it.
    /// </summary>
    public static readonly GUILayoutOption[] None = new GUILayoutOption[] {};
    /// <summary>
    /// The values are computed once, when the class is initialized, so a later change in what
    /// TempGUIFixer.GetSize returns does not reach these arrays.
    /// </summary>
    public static readonly GUILayoutOption[] WeaponWh = new[] {GUILayout.MaxWidth(TempGUIFixer.GetSize(100)), GUILayout.MaxHeight(TempGUIFixer.GetSize(100))};
    public static readonly GUILayoutOption[] WeaponW = new[] {GUILayout.MaxWidth(TempGUIFixer.GetSize(100))};
    public static readonly GUILayoutOption[] Team = new[] {GUILayout.MinWidth(TempGUIFixer.GetSize(120))};

    public static readonly GUILayoutOption[] ExpandWidth = new[] {GUILayout.ExpandWidth(true)};

    public static readonly GUILayoutOption[] ExpandHeight = new[] {GUILayout.ExpandHeight(true)};

    public static readonly GUILayoutOption[] ExpandWidthHeight = new[] {GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true)};

    public static readonly GUILayoutOption[] Width100 = new[] {GUILayout.Width(TempGUIFixer.GetSize(100))};
    public static readonly GUILayoutOption[] Width120 = new[] {GUILayout.Width(TempGUIFixer.GetSize(120))};
    public static readonly GUILayoutOption[] Width150 = new[] {GUILayout.Width(TempGUIFixer.GetSize(150))};
    public static readonly GUILayoutOption[] Width200 = new[] {GUILayout.Width(TempGUIFixer.GetSize(200))};
    public static readonly GUILayoutOption[] Width300 = new[] {GUILayout.Width(TempGUIFixer.GetSize(300))};
}
