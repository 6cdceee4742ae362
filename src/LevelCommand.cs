using PureMVC.Patterns;
using PureMVC.Interfaces;
public class LevelCommand : SimpleCommand
{
    public override void Execute(INotification notification) { UnityEngine.Debug.Log("TMP LevelCommand " + (notification.Body as LevelVO).id); }
}
