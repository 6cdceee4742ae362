using System.Collections.Generic;

/// <summary>
/// Keeps the open windows in the order they were opened.
/// </summary>
public class WindowManager
{
    public static WindowManager instance;
    public List<BaseWindow> windowList = new List<BaseWindow>();

    public void AddWindow(BaseWindow window)
    {
        windowList.Add(window);
    }

    public void RemoveWindow(BaseWindow window)
    {
        windowList.Remove(window);
    }
}
