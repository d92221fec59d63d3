/*
 * Selects whether a progress bar shows a percentage or custom text.
 */
using System.Windows.Forms;
using Plasmoid.Extensions;

public enum ProgressBarDisplayText
{
    Percentage,
    CustomText
}
