namespace App
{
    /// <summary>
    /// A unit of work to be run.
    /// </summary>
    public abstract class WorkItem
    {
        /// <summary>
        /// Runs the work.
        /// </summary>
        public abstract void Run();

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkItem"/> class.
        /// </summary>
        protected WorkItem()
        {
        }
    }
}
