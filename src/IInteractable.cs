/// <summary>
/// Declares one parameterless, void Interact method for implementing types to provide.
/// </summary>
public interface IInteractable
{
    void Interact();
}
