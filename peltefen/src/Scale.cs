namespace peltefen
{
    using System;

    public class Scale
    {

		internal static void CalculateScale(
			ref double min, 
			ref double max, 
			out double step, 
			out string scaleFormat)
		{
			// The specific percentage (in decimal form) beyond pur minimum and maximum yMarkers.
			double minDist= 0.25; 
			// yTargetMarkers stands for the target yMarker count and is just a most rough estimate, because the algorithm doesn't always meet the target.
			double yTargetMarkers= 7; 

			// Ensure positive innumber
			if (max < min)
				max = min=0;

			// Ensure minSize
			if (max - min < 0.0000000000000000001)
			{
				// A zero-width range is widened by 20% of each bound's magnitude, or by 0.2 when
				// the bound is zero; min = max = 10 becomes 8 to 12.
				max = max + 0.2 * ((max == 0) ? 1.0:Math.Abs(max));
				min = min - 0.2 * ((min == 0) ? 1.0:Math.Abs(min));
			}

			// If innumber is close to Min Axis value
			if (min > 0 && (min / (max - min)) < minDist)
				min = 0;

			// If innumber is close to Max Axis value
			if (max < 0 && Math.Abs(max / (max - min)) < minDist)
				max = 0;

			// Calculate best step size
			step = CalcStepSize(max - min, yTargetMarkers);

			// Calculate scale-min, Rounded down to the nearest yMarker.
			min = min - MyMod(min, step);

			// Calculate scale-max, Rounded up to the nearest yMarker.
			max = (MyMod(max,step) == 0) ? max : max + step - MyMod(max, step);

			scaleFormat= string.Empty;

			// Set format and multi.
			SetScaleMag(min, max, step, out scaleFormat);

		}
		/// <summary>
		/// Given the scale range, and a target number of yMarkers, calculate the 
		/// optimum yMarker step size.
		/// </summary>
		/// <param name="range">yMarkers and Range</param>
		/// <param name="targetSteps">yMarkers</param>
		/// <returns>yMarker</returns>
		protected static double CalcStepSize(double range, double targetSteps)
		{
			// Calculate an initial guess at step size
			double tempStep = range/targetSteps;

			// Get the magnitude of the step size.
			double mag = Math.Floor(Math.Log10(tempStep));
			// Range 12 with 7 targets gives 1.714, so mag = 0 and magPow = 1.
			double magPow= Math.Pow(10,mag); 

			// Calculate most significant digit of the new step size
			double magMsd = (int)(tempStep/magPow + 0.5);

			// promote the MSD to either 1, 2, or 5.
			if (magMsd > 5.0)
				magMsd = 10.0;
			else if (magMsd > 2.0) 
				magMsd = 5.0;
			else if (magMsd > 1.0) 
				magMsd = 2.0;

			// Continuing that case, the digit 2 stays 2, so the step is 2. Results are always 1,
			// 2, 5 or 10 times a power of ten.
			return magMsd*magPow; // Get the new stepSize.
		}
		internal static void SetScaleMag(double min, double max, double step, out string scaleFormat)

		{
			int mag= 0;
			scaleFormat= string.Empty;
			double yMin= 0;
			double yMax= 0;

			// Values near zero are skipped to avoid taking the log of zero.
			if (Math.Abs(min) > 0.0000000001)
				yMin= Math.Floor(Math.Log10(Math.Abs(min)));

			if (Math.Abs(max) > 0.0000000001)
				yMax= Math.Floor(Math.Log10(Math.Abs(max)));

			if (Math.Abs(yMax) > Math.Abs(yMin))
				yMin= yMax; //Give mut that the largest value of max and min.

			if (Math.Abs(yMin) <= 3.0)
				yMin = 0.0; //No need to give mult to such a small value.

			// The magnitude snaps down to a multiple of 3, like engineering notation.
			mag = Math.Max(0, (int)(Math.Floor(yMin / 3)*3)); 

			// Calculate the number of decimal places.
			int posPrecis = 0 - (int)(Math.Floor(Math.Log10(step))-mag);
			if (posPrecis < 0)
				posPrecis = 0;

			scaleFormat = "f" + posPrecis.ToString();

		}

		/// <summary>
		/// Returns modulus (x % y) in a well defined manner.
		/// </summary>
		/// <param name="x">Dividend</param>
		/// <param name="y">Divisor</param>
		/// <returns>Remainder</returns>
		/// <remarks>
		/// This method returns the modulus (effectively the remainder) of 
		/// the division of x / y.
		/// </remarks>
		protected static double MyMod(double x, double y) 
		{
			// A zero divisor yields 0 instead of NaN.
			if (y == 0) return 0;
			double quotient = x / y;
			// The result takes the sign of y: MyMod(-3, 2) is 1, so rounding min down works for
			// negatives too.
			return y * (quotient - Math.Floor(quotient));
		}

		
    }
}
