/*
 * Declares a message kind enum and an expression-part enum whose NoPart is -1.
 */
namespace Brainimals.GamePlay
{
	public enum MessageType
	{
		PressStart,
		BuzzButton

	};

	enum calcPart
	{
		NoPart = -1,
		Number,
		Add,
		Sub,
		Multi,
		Div,
		LParentese,
		RParantese,
		EndLine,
	}
}
