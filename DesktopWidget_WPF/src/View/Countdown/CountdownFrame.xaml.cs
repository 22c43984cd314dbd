/*
 * Code-behind for the countdown page. Its only logic is a one-second swing played on the
 * swingRotateTransform declared in its markup.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace DesktopWidget_WPF.View.Countdown
{
    /// <summary>
    /// 倒数日小组件
    /// </summary>
    public partial class CountdownFrame : Page
    {
        public CountdownFrame()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 倒数到了：左右摆动一下
        /// </summary>
        public void ViewModel_RequestSwingStoryboard()
        {
            double[] angles = { 10, -10, 6, -6, 0 };
            DoubleAnimationUsingKeyFrames swing = new DoubleAnimationUsingKeyFrames { Duration = TimeSpan.FromSeconds(1) };
            for (int i = 0; i < angles.Length; i++)
            {
                // Frame i ends at (i+1)/5 of the second: 10 degrees at 0.2 s, -10 at 0.4 s, then 6
                // and -6, and 0 at 1 s, so the widget ends upright.
                swing.KeyFrames.Add(new LinearDoubleKeyFrame(angles[i], KeyTime.FromPercent((i + 1) / (double)angles.Length)));
            }
            swingRotateTransform.BeginAnimation(RotateTransform.AngleProperty, swing);
        }
    }
}
