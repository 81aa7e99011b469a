/// <summary>
/// Exposes an object's dialog asset and a call reporting that its dialog finished.
/// </summary>
public interface IDialogHolder
{
    DialogSO DialogSO { get; }
    void FinishDialog();
}
