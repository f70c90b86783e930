namespace BelmeLor.Controls
{
    public partial class wheelControl
    {
        /// <summary>
        /// Fills positionDescriptions with the name of each wheel position of the current template.
        /// </summary>
        private void generateWheelDescriptions()
        {
            positionDescriptions = new string[wht.Wheels.Length];
            for (int i = 0; i < wht.Wheels.Length; i++)
            {
                positionDescriptions[i] = wht.GetPositionName(i);
            }
        }
    }
}
