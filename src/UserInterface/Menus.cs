// The namespace of the menu classes, which TutorialSequencer imports; none of its classes are used
// from there at present.
namespace UserInterface.Menus
{
}
