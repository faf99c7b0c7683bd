/// <summary>
/// Two capture modes, numbered 0 and 1: TryCapture and ContrastCapture.
/// </summary>
public enum CaptureType
{
	TryCapture = 0,
	ContrastCapture = 1,
}
