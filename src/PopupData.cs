/*
 * Base of the data a popup is opened with; each popup casts it to its own data class.
 */
public class PopupData : Nullable
{
}
