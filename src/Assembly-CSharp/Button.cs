/// <summary>
/// Lists two button choices, Ok (0) and Cancel (1), carried by MessageResult.
/// </summary>
public enum Button
{
	Ok,
	Cancel
}
