using PureMVC.Patterns;
using PureMVC.Interfaces;

/// <summary>
/// Registers the level screen of the LevelVO it is entered with, and removes it on exit.
/// </summary>
public class LevelCommand : SimpleCommand
{
    public const string ENTER_LEVEL_VIEW_N = "ENTER_LEVEL_VIEW_N";
    public const string EXIT_LEVEL_VIEW_N = "EXIT_LEVEL_VIEW_N";

    public override void Execute(INotification notification)
    {
        switch (notification.Name)
        {
            case ENTER_LEVEL_VIEW_N:
                Facade.RegisterCommand(EXIT_LEVEL_VIEW_N, typeof(LevelCommand));
                Facade.RegisterMediator(new LevelViewMediator(notification.Body as LevelVO));
                break;
            case EXIT_LEVEL_VIEW_N:
                Facade.RemoveCommand(EXIT_LEVEL_VIEW_N);
                Facade.RemoveMediator(LevelViewMediator.MEDIATOR_NAME);
                break;
        }
    }
}
