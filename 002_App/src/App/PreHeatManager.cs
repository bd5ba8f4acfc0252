/*
 * Holds preheat and setback data per material. PreHeatJob and PreHeatStep are immutable records
 * whose fields are set once in their constructors. The manager keeps a list of jobs, a queue of
 * steps per material, and nominal and actual values per material. Its constructor creates the
 * model and support queues, fills both value maps for those two materials, and sets the tip
 * factor.
 */
using System.Collections.Generic;

namespace App
{
    public sealed class PreHeatManager
    {
        /// <summary>
        /// Besides the two real materials there is eMaterialCount, which equals 2. The dictionaries
        /// here hold entries only for eModel and eSupport.
        /// </summary>
        public enum Materials
        {
            eModel,

            eSupport,

            eMaterialCount
        }

        public enum PreHeatType
        {
            /// <summary>
            /// The values are fixed at 0 and 1.
            /// </summary>
            ePreheat = 0,
            eSetback = 1
        }

        internal sealed class PreHeatJob
        {
            /// <summary>
            /// Constructor arguments are stored by position, not by name: layer becomes ToolId,
            /// power becomes Duration and timestamp becomes Priority.
            /// </summary>
            public PreHeatJob(int layer, PreHeatManager.Materials material, int temperature,
                double power, int timestamp)
            {
                this.toolId = layer;
                this.material = material;
                this.targetTemperature = temperature;
                this.duration = power;
                this.priority = timestamp;
            }

            public int ToolId
            {
                get
                {
                    return this.toolId;
                }
            }
            private readonly int toolId;

            public PreHeatManager.Materials Material
            {
                get
                {
                    return this.material;
                }
            }
            private readonly PreHeatManager.Materials material;

            public int TargetTemperature
            {
                get
                {
                    return this.targetTemperature;
                }
            }
            private readonly int targetTemperature;

            public double Duration
            {
                get
                {
                    return this.duration;
                }
            }
            private readonly double duration;

            public int Priority
            {
                get
                {
                    return this.priority;
                }
            }
        
            private readonly int priority;
        }

        internal sealed class PreHeatStep
        {
            /// <summary>
            /// As in PreHeatJob, storage is positional: timeout is stored as StepIndex and
            /// timestamp as StepDuration.
            /// </summary>
            public PreHeatStep(PreHeatManager.PreHeatType type, int timeout, int temperature, int timestamp)
            {
                this.stepType = type;
                this.stepIndex = timeout;
                this.stepTemperature = temperature;
                this.stepDuration = timestamp;
            }

            public int StepIndex
            {
                get
                {
                    return this.stepIndex;
                }
            }
            private readonly int stepIndex;

            public PreHeatManager.PreHeatType StepType
            {
                get
                {
                    return this.stepType;
                }
            }
            private readonly PreHeatManager.PreHeatType stepType;

            public int StepTemperature
            {
                get
                {
                    return this.stepTemperature;
                }
            }
            private readonly int stepTemperature;

            public int StepDuration
            {
                get
                {
                    return this.stepDuration;
                }
            }
            private readonly int stepDuration;
        }  

        private const int BufferSize = 4096;

        private const int LegacyBufferSize = 128;
 
        private List<PreHeatManager.PreHeatJob> jobs = new List<PreHeatJob>();

        /// <summary>
        /// Each material has its own first-in, first-out queue, so its steps come out in the order
        /// they were queued, independently of the other material.
        /// </summary>
        private Dictionary<PreHeatManager.Materials, Queue<PreHeatManager.PreHeatStep>> steps = new Dictionary<PreHeatManager.Materials, Queue<PreHeatStep>>();

        /// <summary>
        /// nominalValues and actualValues are keyed the same way. Reading eMaterialCount through
        /// the indexer throws KeyNotFoundException, because only model and support are added.
        /// </summary>
        private Dictionary<PreHeatManager.Materials, double> nominalValues = new Dictionary<PreHeatManager.Materials, double>();

        private Dictionary<PreHeatManager.Materials, double> actualValues = new Dictionary<PreHeatManager.Materials, double>();

        /// <summary>
        /// The constructor always replaces this initializer with its tipsize argument.
        /// </summary>
        private double tipFactor = 0.000512;

        public PreHeatManager(double normModel, double normSupport,
            double actualModel, double actualSupport, double tipsize)
        {
            // Dictionary.Add throws on a duplicate key, so each material is added exactly once
            // here. Changing a value later needs the indexer, not Add.
            this.steps.Add(Materials.eModel, new Queue<PreHeatStep>());
            this.steps.Add(Materials.eSupport, new Queue<PreHeatStep>());

            this.nominalValues.Add(Materials.eModel, normModel);
            this.nominalValues.Add(Materials.eSupport, normSupport);

            this.actualValues.Add(Materials.eModel, actualModel);
            this.actualValues.Add(Materials.eSupport, actualSupport);

            // For example, new PreHeatManager(210, 220, 205, 215, 0.0004) leaves tipFactor at
            // 0.0004, nominalValues[eSupport] at 220 and actualValues[eModel] at 205.
            this.tipFactor = tipsize;
        }
    }
}
