/*
 * The lobby's row of box thumbnails; Refresh redraws every cell's count and timer.
 */
public class ThumbnailBoxUI : UI_Singleton<ThumbnailBoxUI>
{
	public ThumbnailBoxCell[] m_cells;

	public override void Refresh()
	{
		if (m_cells == null)
			return;
		foreach (ThumbnailBoxCell cell in m_cells)
			if (cell)
				cell.Refresh();
	}
}
