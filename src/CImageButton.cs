/*
 * An image button that reuses CButton's behaviour unchanged.
 */
using UnityEngine;


public class CImageButton : CButton {

    public CImageButton() { }
}
