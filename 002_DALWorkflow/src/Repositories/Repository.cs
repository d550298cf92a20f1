/*
 * Generic access to one entity set of the workflow context: queries return IQueryable or tracked
 * entities, and writes only change the change tracker.
 */
using DAL.Workflow.ApplicationContext;
using System.Collections.Generic;
using System.Linq;

namespace DAL.Workflow.Repositories
{
    /// <summary>
    /// Reads and stages changes of one entity type; IUnitOfWork.Commit saves them.
    /// </summary>
    public class Repository<TEntity> where TEntity : class
    {
        protected readonly WorkflowContext _context;

        public Repository(WorkflowContext context)
        {
            _context = context;
        }

        public IQueryable<TEntity> GetAllQueryable()
        {
            return _context.Set<TEntity>();
        }

        public TEntity GetById(int id)
        {
            // Find looks among tracked entities before querying, returns null when no row has the
            // key, and expects a single int key.
            return _context.Set<TEntity>().Find(id);
        }

        public void Add(TEntity entity)
        {
            _context.Set<TEntity>().Add(entity);
        }

        public void Add(List<TEntity> entities)
        {
            _context.Set<TEntity>().AddRange(entities);
        }

        public void Edit(TEntity entity)
        {
            // Update marks the whole entity and the entities reachable from it as modified; one
            // with an unset generated key is marked added instead.
            _context.Set<TEntity>().Update(entity);
        }

        /// <summary>
        /// Copies the values onto the stored row with that key.
        /// </summary>
        public void Edit(int id, TEntity entity)
        {
            // If no row has the id, GetById returns null and Entry throws; SetValues copies scalar
            // values only.
            _context.Entry(GetById(id)).CurrentValues.SetValues(entity);
        }

        public void Remove(TEntity entity)
        {
            _context.Set<TEntity>().Remove(entity);
        }
    }
}
