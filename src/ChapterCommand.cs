/*
 * Handles entering and leaving the chapter screen. Entering registers the level-entry command,
 * maps the exit notification to this command and adds a ChapterViewMediator. Exiting removes that
 * exit mapping and the mediator by name, so the pair can repeat.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class ChapterCommand : SimpleCommand
{
    public const string ENTER_CHAPTER_VIEW_N = "ENTER_CHAPTER_VIEW_N";
    public const string EXIT_CHAPTER_VIEW_N = "EXIT_CHAPTER_VIEW_N"; 
    public ChapterCommand()
    {

    }

    public override void Execute(INotification notification)
    {
        switch (notification.Name)
        {
            case ENTER_CHAPTER_VIEW_N:
                // Stays null when the body is missing or is not a LevelVO, and the mediator is
                // then built with null.
                LevelVO enterVO = null;
                if (notification.Body!=null)
                {
                    enterVO = notification.Body as LevelVO;
                }
                Facade.RegisterCommand("ENTER_LEVEL_VIEW_N", typeof(LevelCommand));
                Facade.RegisterCommand(EXIT_CHAPTER_VIEW_N, typeof(ChapterCommand));
                Facade.RegisterMediator(new ChapterViewMediator(enterVO));
                break;
            case EXIT_CHAPTER_VIEW_N:
                Facade.RemoveCommand(EXIT_CHAPTER_VIEW_N);
                Facade.RemoveMediator("ChapterViewMediator");
                break;
        }
    }
}
