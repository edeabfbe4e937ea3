/*
 * Advances a point's position and velocity with fourth-order Runge-Kutta integration, leaving the
 * force model to subclasses through GetAcceleration. Update splits a step into equal substeps no
 * longer than minimumTimestep. Each substep samples four derivatives through Evaluate, blends them
 * with weights 1, 2, 2, 1 over 6, and writes CurrentState. PreviousState holds the state from
 * before the last substep, and DirectionVector becomes the normalized displacement between the
 * two.
 */
using System;
using SlimDX;

namespace SlimEngine
{
    public abstract class RK4PositionIntegrator
    {
        public abstract Vector3Double GetAcceleration(ref State state, double timeStep);

        /// <summary>
        /// The state of the simulation: Position and Velocity
        /// </summary>
        public struct State
        {
            /// <summary>
            /// New position of the simulation
            /// </summary>
            public Vector3Double Position;
            /// <summary>
            /// New velocity of the simulation
            /// </summary>
            public Vector3Double Velocity;
        }

        public struct Derivative
        {
            public Vector3Double Velocity;
            public Vector3Double Acceleration;
        }

        public double ElapsedSimulationTime { get; private set; }
        private Vector3 direction;
        public Vector3 DirectionVector
        {
            get
            { return direction; }
            protected set
            {
                direction = value;
                // Normalizing a zero vector would divide by its zero length, so a zero direction
                // is kept as it is, for example when the point starts at rest.
                if (direction != Vector3.Zero)
                {
                    direction.Normalize();
                }
            }
        }

        public void GetRotationMatrix(Vector3 startVector, out Matrix result)
        {
            MyMath.GetRotationMatrix(startVector, DirectionVector, out result);
        }
        public Vector3 CurrentPosition { get { return (Vector3)CurrentState.Position; } }
        public Vector3 CurrentVelocity { get { return (Vector3)CurrentState.Velocity; } }

        private float minimumTimestep = 0.16f;

        protected State CurrentState = new State();
        protected State PreviousState = new State();


        public RK4PositionIntegrator(Vector3 startPosition, Vector3 startVelocity)
        {
            CurrentState.Position = (Vector3Double)startPosition;
            CurrentState.Velocity = (Vector3Double)startVelocity;

            DirectionVector = startVelocity;
        }

        /// <summary>
        /// Moves initial ahead by timeStep along the given derivative, then returns that trial
        /// state's velocity and the subclass's acceleration there. With timeStep 0 the incoming
        /// derivative has no effect, which gives the slope at the initial state itself.
        /// </summary>
        private void Evaluate(ref State initial, double timeStep, ref Derivative derivative, out Derivative result)
        {
            State state = default(State);
            Vector3Double temp;
            Vector3Double.Multiply(ref derivative.Velocity, timeStep, out temp);
            Vector3Double.Add(ref initial.Position, ref temp, out state.Position);
            Vector3Double.Multiply(ref derivative.Acceleration, timeStep, out temp);
            Vector3Double.Add(ref initial.Velocity, ref temp, out state.Velocity);
            result = default(Derivative);
            result.Velocity = state.Velocity;
            result.Acceleration = GetAcceleration(ref state, timeStep);
        }

        public virtual void Update(double step)
        {
            int iterations;
            if (minimumTimestep == 0)
            {
                iterations = 1;
            }
            else
            {
                // For a step of 0.5 and a minimum of 0.16, Ceiling(3.125) gives 4 substeps of
                // 0.125 each. A step of 0 gives zero iterations, so nothing is updated.
                iterations = (int)Math.Ceiling(step / minimumTimestep);
            }
            double timestep = step / iterations;
            for (int i = 0; i < iterations; i++)
            {
                UpdateOnce(timestep);
            }
        }

        private void UpdateOnce(double step)
        {
            // The state is saved before integrating so that the direction can be taken from this
            // substep's displacement.
            PreviousState = CurrentState;

            double half = step * 0.5;
            Derivative dA, dB, dC, dD;
            Derivative initialDerivative = default(Derivative);
            Evaluate(ref CurrentState, 0.0, ref initialDerivative, out dA);
            Evaluate(ref CurrentState, half, ref dA, out dB);
            Evaluate(ref CurrentState, half, ref dB, out dC);
            Evaluate(ref CurrentState, step, ref dC, out dD);

            // This is the weighted RK4 average of the four slopes, which gives a mean velocity and
            // acceleration over the substep. Multiplying them by step below turns them into the
            // position and velocity changes.
            Vector3Double deltaVelocity = (dA.Velocity + (dB.Velocity + dC.Velocity) * 2d + dD.Velocity) * (1d / 6d);
            Vector3Double deltaAcceleration = (dA.Acceleration + (dB.Acceleration + dC.Acceleration) * 2d + dD.Acceleration) * (1d / 6d);

            CurrentState.Position = CurrentState.Position + deltaVelocity * step;
            CurrentState.Velocity = CurrentState.Velocity + deltaAcceleration * step;

            // If the point did not move, the displacement is zero and the setter keeps a zero
            // direction.
            DirectionVector = (Vector3)(CurrentState.Position - PreviousState.Position);

            ElapsedSimulationTime += step;
        }
    }
}
