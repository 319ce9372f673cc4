/*
 * Declares two public enumerations, eMessageImage with six image choices and eMessageType with
 * nine kinds of message.
 */
using System.Windows;
using System.Windows.Controls;

namespace TelneVan.Aos.UI.Wpf
{
    #region Enumerados

    public enum eMessageImage
    {
        /// <summary>
        /// As the first member, imNone is the zero default of any unset eMessageImage.
        /// </summary>
        imNone,
        imError,
        imWarning,
        imInformation,
        imQuestion,
        imControlledError
    } 
    
    public enum eMessageType
    {
        Standard,
        SpecialYesNo,
        SpecialAcceptCancel,
        SpecialRetryCancel,
        SpecialInputBox,
        Special,
        Library,
        Programmer,
        Notifications
    }

    #endregion
}
