/// <summary>
/// Twelve element kinds numbered 0 to 11 in declared order.
/// </summary>
public enum eElementType
{
	eBtn,
	eLabel,
	eSprite,
	eCheckbox,
	eScrollBar,
	eProgressBar,
	ePopupList,
	eInput,
	eTabBtn,
	eUITexture,
	eDynamicComponent,
	eSlider
}
