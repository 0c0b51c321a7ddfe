/*
 * Converts colours among HSV, RGB and CIE xy plus brightness. HsvToXy chains HsvToRgb into
 * RgbToXy, and XyToHsv chains XyToRgb into RgbToHsv. RGB channels, saturation and value use 0 to 1
 * and hue uses degrees. Every result array passes through MaxColourCheck, which turns NaN and
 * negative entries into 0.
 */
using System;
using System.Linq;

namespace pelvaVia
{
    internal static class ColourConverter
    {
        /// <summary>
        /// Edits the array in place and returns it; there is no upper clamp, so {NaN, -0.2, 1.3}
        /// becomes {0, 0, 1.3}.
        /// </summary>
        private static double[] MaxColourCheck(double[] input)
        {
            for (int j = 0; j < input.Length; j++)
            {
                if (Double.IsNaN(input[j]) || input[j] < 0)
                {//Don't go below 0!
                    input[j] = 0;
                }
            }

            return input;
        }

        /// <summary>
        /// Returns an xy + brightness value from an HSV value.
        /// </summary>
        public static double[] HsvToXy(double pH, double pS, double pV)
        {
            var _rgb = HsvToRgb(pH, pS, pV);
            var _xy = RgbToXy(_rgb[0], _rgb[1], _rgb[2]);
            return _xy;
        }

        /// <summary>
        /// Returns an array of HSV values from an xy+Brightness value.
        /// </summary>
        public static double[] XyToHsv(double pX, double pY, double pBri)
		{
            var _rgb = XyToRgb(pX, pY, pBri);//specify brighness
            var _hsv = RgbToHsv(_rgb[0], _rgb[1], _rgb[2]);
            return _hsv;
		}

		/// <summary>
		/// Returns an xy + brightness value based on the rgb color specified as parameters.
		/// </summary>
		public static double[] RgbToXy(double pR, double pG, double pB)
		{
            // Red channel.
            var _r = (pR > 0.04045) ? Math.Pow(((pR + 0.055) / (1.000 + 0.055)), 2.4) : (pR / 12.92);
            // Green channel.
            var _g = (pG > 0.04045) ? Math.Pow(((pG + 0.055) / (1.000 + 0.055)), 2.4) : (pG / 12.92);
            // Blue channel.
            var _b = (pB > 0.04045) ? Math.Pow(((pB + 0.055) / (1.000 + 0.055)), 2.4) : (pB / 12.92);

            // Apply the conversion factors for x, y, and Y
            var X = _r * 0.4124 + _g * 0.3576 + _b * 0.1805;
            // Y is the luminance that later serves as the brightness value.
            var Y = _r * 0.2126 + _g * 0.7152 + _b * 0.0722;
            var Z = _r * 0.0193 + _g * 0.1192 + _b * 0.9505;

            // Calculate x and y
            var _x = X / (X + Y + Z);
			var _y = Y / (X + Y + Z);

            var _brightness = Y;

            // White (1,1,1) gives X 0.9505, Y 1.0, Z 1.089, so x ≈ 0.3127, y ≈ 0.3290, brightness
            // 1; black divides 0 by 0 and its NaN x and y become 0.
            return MaxColourCheck(new double[3] { _x, _y, _brightness });
		}

		/// <summary>
		/// Returns an RGB value based on the xy value specified as parameters.
		/// </summary>
		public static double[] XyToRgb(double pX, double pY, double pBri)
		{
			// Rebuilds XYZ from x, y and brightness; a pY of 0 divides by zero and gives infinite
			// or NaN values.
			var _z = 1.0d - pX - pY;
			var _Y = pBri;
			var _X = (_Y / pY) * pX;
			var _Z = (_Y / pY) * _z;

			// Matrix from XYZ to linear RGB, followed by gamma encoding with a linear segment up
			// to 0.0031308.
			var _r = ( _X * 1.656492 - _Y * 0.354851 - _Z * 0.255038);
			var _g = (-_X * 0.707196 + _Y * 1.655397 + _Z * 0.036152);
			var _b = ( _X * 0.051713 - _Y * 0.121364 + _Z * 1.011530);

            _r = _r <=  0.0031308d ? 12.92d *  _r : (1 + 0.055d) * Math.Pow(_r, (1.0d / 2.4d)) - 0.055d;
            _g = _g <=  0.0031308d ? 12.92d * _g : (1 + 0.055d) * Math.Pow(_g, (1.0d / 2.4d)) - 0.055d;
            _b = _b <=  0.0031308d ? 12.92d * _b : (1 + 0.055d) * Math.Pow(_b, (1.0d / 2.4d)) - 0.055d;

            // Negative channels are clipped before the largest channel is found.
            _r = Math.Max(_r, 0d);
            _g = Math.Max(_g, 0d);
            _b = Math.Max(_b, 0d);

            var _l = Math.Max(Math.Max(_r, _g), _b);

            // Scales by the largest channel so ratios are kept: (1.2, 0.6, 0) becomes (1, 0.5, 0).
            if (_l > 1.0d)
            {//0 - 1 range limit.
                _r /= _l;
                _g /= _l;
                _b /= _l;
            }

            return MaxColourCheck(new double[3] { _r, _g, _b });
        }

        public static double[] RgbToHsv(double _r, double _g, double _b)
        {//All values between 0 - 1
            double _min = Math.Min(Math.Min(_r, _g), _b);
            double _max = Math.Max(Math.Max(_r, _g), _b);

            double _h;

            // Greys, including black, get hue 0.
            if (_max == _min)
            {
                _h = 0;
            }
            else if (_max == _r)
            {
                // Adding 6 before the modulo keeps the hue positive: r 1, g 0, b 0.5 gives -0.5 +
                // 6 = 5.5, so 330 degrees.
                _h = 60 * ((((_g - _b) / (_max - _min)) + 6) % 6);
            }
            else if (_max == _g)
            {
                _h = 60 * (((_b - _r) / (_max - _min)) + 2);
            }
            else
            {
                _h = 60 * (((_r - _g) / (_max - _min)) + 4);
            }

            // Black gets saturation 0 instead of dividing by zero.
            double _s = _max == 0 ? 0 : ((_max - _min) / _max);
            double _v = _max;//Make same value as brightness.

            return MaxColourCheck(new double[3] { _h, _s, _v });
        }

        public static double[] HsvToRgb(double _h, double _s, double _v)
        {//Hue in degrees, saturation and value between 0 - 1

            // Chroma, the intermediate component and the offset m that lifts every channel to the
            // right value.
            var _c = _v * _s;
            var _x = _c * (1 - Math.Abs(((_h / 60) % 2) - 1));
            var _m = _v - _c;

            double _r;
            double _g;
            double _b;

            // The hue picks a 60-degree sector; hues of 360 or more, or negative ones, fall to the
            // last branch without wrapping.
            if (_h >= 0 && _h < 60)
            {
                _r = _c;
                _g = _x;
                _b = 0;
            }
            else if (_h >= 60 && _h < 120)
            {
                _r = _x;
                _g = _c;
                _b = 0;
            }
            else if (_h >= 120 && _h < 180)
            {
                _r = 0;
                _g = _c;
                _b = _x;
            }
            else if (_h >= 180 && _h < 240)
            {
                _r = 0;
                _g = _x;
                _b = _c;
            }
            else if (_h >= 240 && _h < 300)
            {
                _r = _x;
                _g = 0;
                _b = _c;
            }
            else
            {
                _r = _c;
                _g = 0;
                _b = _x;
            }

            // For h 120, s 1, v 1: c 1, (120/60)%2 is 0 so x 0, m 0, giving (0, 1, 0).
            return MaxColourCheck(new double[3] { (_r + _m), (_g + _m), (_b + _m) });
        }
    }
}
