// Stand-in for NGUI (Tasharen Entertainment; not available here): UIPanel; depth orders panels
// (higher is drawn on top).
public class UIPanel : UIRect
{
    public int depth;
}
