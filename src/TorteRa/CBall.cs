/*
 * Holds one ball's center position and velocity, and answers two geometry questions about it: from
 * which of eight directions a rectangle touches the ball, and which two extra balls to spawn when
 * it splits. The collision methods work in whole pixels around Position. The split reads the
 * shared Gameplay.BallsCurrentSpeed and keeps only this ball's direction.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace TorteRa
{
	//==============================================================================================
	internal class CBall
	{
		public Microsoft.Xna.Framework.Vector2 Position;
		public Microsoft.Xna.Framework.Vector2 SpeedVector;
		public int ConsecutiveBrickCollisions;
		public bool IsStuckToPaddle;
		public float StuckToPaddleDistance;

		//==========================================================================================
		public Rectangle CreateCollisionRectangle()
		{
			// A fixed 11 by 11 box, offset from Position by the collision radius; Inflate(1, 1)
			// moves its corner up and left by one pixel and grows it to 13 by 13.
			Rectangle ballCollisionRectangle = new Rectangle((int)this.Position.X - Constants.BallCollisionRadius, (int)this.Position.Y - Constants.BallCollisionRadius, 11, 11);

			ballCollisionRectangle.Inflate(1, 1);

			return ballCollisionRectangle;
		}

		//==========================================================================================
		public EBallCollisionResult CheckBallCircularCollision(Rectangle rectangleToCheck)
		{
			double collisionAngle;
			return this.CheckBallCircularCollision(rectangleToCheck, out collisionAngle);
		}

		//==========================================================================================
		public EBallCollisionResult CheckBallCircularCollision(Rectangle rectangleToCheck, out double collisionAngle)
		{
			collisionAngle = 0;

			int cx = 0;
			int cy = 0;

			// Tests 24 one-pixel points, 15 degrees apart, around the ball's edge and returns at
			// the first overlap. When several points touch, as at a corner, the lowest index wins.
			// With no hit, collisionAngle is left at 2π·23/24.
			for(int i = 0; i < 24; i++)
			{
				collisionAngle = 2 * Math.PI * i / 24;

				if(i == 0) { cx = 10; cy = 5; }
				if(i == 1) { cx = 10; cy = 4; }
				if(i == 2) { cx = 9; cy = 3; }
				if(i == 3) { cx = 8; cy = 2; }
				if(i == 4) { cx = 7; cy = 1; }
				if(i == 5) { cx = 6; cy = 0; }
				if(i == 6) { cx = 5; cy = 0; }
				if(i == 7) { cx = 4; cy = 0; }
				if(i == 8) { cx = 3; cy = 1; }
				if(i == 9) { cx = 2; cy = 2; }
				if(i == 10) { cx = 1; cy = 3; }
				if(i == 11) { cx = 0; cy = 4; }
				if(i == 12) { cx = 0; cy = 5; }
				if(i == 13) { cx = 0; cy = 6; }
				if(i == 14) { cx = 1; cy = 7; }
				if(i == 15) { cx = 2; cy = 8; }
				if(i == 16) { cx = 3; cy = 9; }
				if(i == 17) { cx = 4; cy = 10; }
				if(i == 18) { cx = 5; cy = 10; }
				if(i == 19) { cx = 6; cy = 10; }
				if(i == 20) { cx = 7; cy = 9; }
				if(i == 21) { cx = 8; cy = 8; }
				if(i == 22) { cx = 9; cy = 7; }
				if(i == 23) { cx = 10; cy = 6; }

				// Subtracting 5 centers the table on Position: i = 0 turns (10,5) into (+5, 0),
				// right of center, and i = 6 turns (5,0) into (0, -5), above it, since screen Y
				// grows downward.
				cx -= 5;
				cy -= 5;

				cx += (int)this.Position.X;
				cy += (int)this.Position.Y;

				Rectangle ballCollisionRect = new Rectangle(cx, cy, 1, 1);

				if(ballCollisionRect.Intersects(rectangleToCheck))
				{
					// Each direction owns three neighbouring samples, and Right wraps around as
					// 23, 0 and 1.
					if(i == 23 || i == 0 || i == 1)
					{
						return EBallCollisionResult.Right;
					}

					if(i == 2 || i == 3 || i == 4)
					{
						return EBallCollisionResult.TopRight;
					}

					if(i == 5 || i == 6 || i == 7)
					{
						return EBallCollisionResult.Top;
					}

					if(i == 8 || i == 9 || i == 10)
					{
						return EBallCollisionResult.TopLeft;
					}

					if(i == 11 || i == 12 || i == 13)
					{
						return EBallCollisionResult.Left;
					}

					if(i == 14 || i == 15 || i == 16)
					{
						return EBallCollisionResult.BottomLeft;
					}

					if(i == 17 || i == 18 || i == 19)
					{
						return EBallCollisionResult.Bottom;
					}

					if(i == 20 || i == 21 || i == 22)
					{
						return EBallCollisionResult.BottomRight;
					}
				}
			}

			return EBallCollisionResult.None;
		}

		//==========================================================================================
		public List<CBall> GetMultiball()
		{
			Vector2 v1 = this.SpeedVector;
			Vector2 v2 = new Vector2(1, 0);

			v1.Normalize();
			v2.Normalize();

			// Acos yields an unsigned angle from 0 to π. Negating it when the ball moves down the
			// screen gives a signed angle with up as positive.
			double angle = Math.Acos(Vector2.Dot(v1, v2));

			if(v1.Y > 0)
			{
				angle *= -1.0;
			}

			CBall secondBall = new CBall();
			secondBall.Position = Position;

			// Y is negated to return to screen space. Example: a ball moving straight up has angle
			// π/2, so this ball leaves at 97.5°, just left of vertical, and the third ball at
			// 82.5°.
			secondBall.SpeedVector.X = Gameplay.BallsCurrentSpeed * (float)Math.Cos(angle + (7.5 * Math.PI / 180.0));
			secondBall.SpeedVector.Y = -Gameplay.BallsCurrentSpeed * (float)Math.Sin(angle + (7.5 * Math.PI / 180.0));


			CBall thirdBall = new CBall();
			thirdBall.Position = Position;

			thirdBall.SpeedVector.X = Gameplay.BallsCurrentSpeed * (float)Math.Cos(angle - (7.5 * Math.PI / 180.0));
			thirdBall.SpeedVector.Y = -Gameplay.BallsCurrentSpeed * (float)Math.Sin(angle - (7.5 * Math.PI / 180.0));

			List<CBall> result = new List<CBall>();
			result.Add(secondBall);
			result.Add(thirdBall);

			return result;
		}
	}
}
